namespace NORDALIO.Player.Services.Options
{
    /// <summary>
    /// 控制板串口 (app.json nordalio2:hw)
    /// </summary>
    public class HWConfig
    {
        public string com_name { get; set; } = "COM1";
        public int com_baund { get; set; } = 9600;
        public bool emc_reverse { get; set; }
        public double KnobLongPressedInterval { get; set; } = 1; // 秒 (ButtonController4 按 100ms 计)
        public double KnobDoublePressedInterval { get; set; } = 0.3;
        public double KnobSensitivity { get; set; } = 1;
    }
}
