namespace NORDALIO.Player.Services.Options
{
    /// <summary>
    /// 调试输出 (app.json nordalio2:debug)
    /// </summary>
    public class DebugConfig
    {
        public bool TraceGameFinder { get; set; }
        public bool TraceNet { get; set; }
        public bool TraceUINet { get; set; }
        public bool TraceUIUdp { get; set; }
        public bool TraceEmergencyKey { get; set; }
    }
}
