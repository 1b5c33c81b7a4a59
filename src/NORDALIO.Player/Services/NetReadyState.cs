namespace NORDALIO.Player.Services
{
    /// <summary>
    /// 底层服务 (界面, 从机网络, 控制板) 是否已就绪: 主状态机启动它们之后置位
    /// </summary>
    public class NetReadyState
    {
        public bool IsReadyOk { get; set; }
    }
}
