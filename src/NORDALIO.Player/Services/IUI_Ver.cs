namespace NORDALIO.Player.Services
{
    /// <summary>
    /// 设置页的版本信息 (UIRPC_Client / UIRpcClientAdapter)
    /// </summary>
    public interface IUI_Client_Ver
    {
        void SetVerInfo(string msg);
        void SetVerEnable(bool e);
    }

    /// <summary>
    /// 设置页的页签切换与更新按钮 (UIRPC_Server / UIRpcService)
    /// </summary>
    public interface IUI_Server_Ver
    {
        event EventHandler<ETabName> TabChanged;
        event EventHandler Update;
    }
}
