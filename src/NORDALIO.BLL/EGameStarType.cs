namespace NormalModels
{
    /// <summary>
    /// 游戏开启类型
    /// </summary>
    public enum EGameStarType
    {
        /// <summary>
        /// 直接启动游戏
        /// </summary>
        Juststart,
        /// <summary>
        /// 直接通过unity启动游戏
        /// </summary>
        Unity3D,
        /// <summary>
        /// 游戏启动，UDP指定一个IP和Port当该IP和Process数据发送该端口时视为游戏载入成功，要引入client库
        /// </summary>
        Juststart_UDPLoadsignal,
        /// <summary>
        /// 游戏启动，通过UDP发送指定IP和Process数据给指定端口时，要和游戏配合，要引入client库
        /// </summary>
        Juststart_UDPStartsignal,
        /// <summary>
        /// 幽灵船
        /// </summary>
        Ghostbus
    }
}
