namespace NORDALIO.Player.Services
{
    /// <summary>
    /// 界面 → 播放器 (UIRPC_Server 的标记)
    /// </summary>
    public interface IUIRPC_Server
    {
    }

    /// <summary>
    /// 手动控制一个轴
    /// </summary>
    public class AxHandlerDto
    {
        public int AxIndex { get; set; }
        public double Value { get; set; }
    }
}
