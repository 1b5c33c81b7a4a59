using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace NORDALIO.UI.QH.Pub
{
    public static class ImageHelper
    {
        /// <summary>
        /// 读图片文件 (没有文件时 null); 冻结的, 任何线程都可用
        /// </summary>
        public static ImageSource LoadImage(string path)
        {
            return File.Exists(path) ? Load(o => o.UriSource = new Uri(Path.GetFullPath(path))) : null;
        }

        public static ImageSource LoadImage(byte[] data)
        {
            return Load(o => o.StreamSource = new MemoryStream(data));
        }

        private static ImageSource Load(Action<BitmapImage> source)
        {
            var img = new BitmapImage();
            img.BeginInit();
            img.CacheOption = BitmapCacheOption.OnLoad;
            source(img);
            img.EndInit();
            img.Freeze();
            return img;
        }
    }
}
