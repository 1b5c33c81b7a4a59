namespace NORDALIO.Player.QH.UI.CastScreen
{
    /// <summary>
    /// 投屏画面 (VLC 播放地址, 或 USB 摄像头)
    /// </summary>
    public interface ICastScreen
    {
        void Init();
        void Run(Uri uri);
        void Run(string mrl, params string[] options);
        void Stop();
    }
}
