// Stand-in for secile's UsbCamera (GitHub.secile.Video.UsbCamera, DirectShow; no registry serves it):
// one camera (device 0) that, once started, sends a frame of one colour every TimePerFrame (100 ns units).
// Only the members the player's MainWindowViewModel calls.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GitHub.secile.Video
{
    public class UsbCamera
    {
        public class VideoFormat
        {
            public Size Size { get; set; } = new Size(640, 480);
            public long TimePerFrame { get; set; } = 333333;

            public override string ToString() => $"{Size.Width}x{Size.Height} {TimePerFrame}";
        }

        public static string[] FindDevices() => new[] { "stand-in camera" };

        public static VideoFormat[] GetVideoFormat(int cameraIndex) => new[] { new VideoFormat() };

        private readonly VideoFormat format;
        private System.Threading.Timer timer;

        public UsbCamera(int cameraIndex, VideoFormat format)
        {
            this.format = format;
        }

        public event Action<BitmapSource> PreviewCaptured;
        public event Action<BitmapSource> StillImageCaptured;

        public bool StillImageAvailable => true;

        public void Start()
        {
            var period = TimeSpan.FromTicks(Math.Max(1, format.TimePerFrame));
            timer = new System.Threading.Timer(_ => PreviewCaptured?.Invoke(GetBitmap()), null, TimeSpan.Zero, period);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }

        public void StillImageTrigger() => StillImageCaptured?.Invoke(GetBitmap());

        public BitmapSource GetBitmap()
        {
            int w = (int)format.Size.Width, h = (int)format.Size.Height;
            var pixels = new byte[w * h * 4];
            Array.Fill(pixels, (byte)0x80);
            var bmp = BitmapSource.Create(w, h, 96, 96, PixelFormats.Bgr32, null, pixels, w * 4);
            bmp.Freeze();
            return bmp;
        }
    }
}
