namespace NORDALIO.Player.Services.Utils
{
    /// <summary>
    /// 界面上的LOGO (UIRPC_Client, UIRpcClientAdapter)
    /// </summary>
    public interface IUI_Client_Logo
    {
        void SetLogo(string v);
        void ShowLogo(bool v);
    }
}
