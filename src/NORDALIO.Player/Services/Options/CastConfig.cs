namespace NORDALIO.Player.Services.Options
{
    /// <summary>
    /// 投屏 (app.json nordalio2:cast)
    /// </summary>
    public class CastConfig
    {
        public int CastScreen_width { get; set; } = 1920;
        public int CastScreen_height { get; set; } = 1080;
        public int CastScreen_fps { get; set; } = 30;
        public ECastType CastScreen_Type { get; set; }
        public string[] CastVLCArg { get; set; } = new string[0];
    }

    public enum ECastType
    {
        VLCViewPath,
        USBCamera
    }
}
