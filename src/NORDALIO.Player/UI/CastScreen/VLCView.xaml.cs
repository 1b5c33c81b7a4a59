using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LibVLCSharp.Shared;
using MediaPlayer = LibVLCSharp.Shared.MediaPlayer;
using Microsoft.Extensions.Options;
using NORDALIO.Player.QH.UI.CastScreen;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player.UI.CastScreen
{
    /// <summary>
    /// VLC 投屏: 解码的画面 (RV32, CastScreen_width x height) 画进 WriteableBitmap
    /// </summary>
    public partial class VLCView : UserControl, ICastScreen
    {
        private readonly IOptionsMonitor<CastConfig> op;
        private LibVLC lib;
        private MediaPlayer player;
        private WriteableBitmap bmp;
        private IntPtr buffer;
        private int w, h;

        public VLCView(IOptionsMonitor<CastConfig> op)
        {
            InitializeComponent();
            this.op = op;
        }

        public void Init()
        {
            var con = op.CurrentValue;
            w = con.CastScreen_width;
            h = con.CastScreen_height;
            Core.Initialize();
            lib = new LibVLC((con.CastVLCArg ?? new string[0]).Skip(1).ToArray());
            player = new MediaPlayer(lib);
            bmp = new WriteableBitmap(w, h, 96, 96, PixelFormats.Bgr32, null);
            img.Source = bmp;
            buffer = Marshal.AllocHGlobal(w * h * 4);
            player.SetVideoFormat("RV32", (uint)w, (uint)h, (uint)w * 4);
            player.SetVideoCallbacks(Lock, null, Display);
        }

        private IntPtr Lock(IntPtr opaque, IntPtr planes)
        {
            Marshal.WriteIntPtr(planes, buffer);
            return IntPtr.Zero;
        }

        private void Display(IntPtr opaque, IntPtr picture)
        {
            Dispatcher.BeginInvoke(() => bmp.WritePixels(new Int32Rect(0, 0, w, h), buffer, w * h * 4, w * 4));
        }

        public void Run(Uri uri)
        {
            using var media = new Media(lib, uri);
            player.Play(media);
        }

        public void Run(string mrl, params string[] options)
        {
            using var media = new Media(lib, mrl, FromType.FromLocation, options);
            player.Play(media);
        }

        public void Stop()
        {
            player?.Stop();
        }
    }
}
