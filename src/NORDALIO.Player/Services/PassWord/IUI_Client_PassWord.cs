namespace NORDALIO.Player.Services.PassWord
{
    /// <summary>
    /// 输入密码后设置页显示的页签 (UIRPC_Client, UIRpcClientAdapter)
    /// </summary>
    public interface IUI_Client_PassWord
    {
        void SetTabShow(ETabName name, bool v);
    }
}
