using NORDALIO.Player.Services.Connects;
using NORDALIO.RPC;
using static NORDALIO.Player.QH.UI.UIRPC_Client;

namespace NORDALIO.Player.QH.UI
{
    // 播放器→界面: UIRPC_Client (WPF) 与 UIRpcClientAdapter (Unity) 共有的成员

    public interface IUIInit
    {
    }

    public interface IUI_Client_LoadGames
    {
        void LoadGames(params GameLoadDto[] pics);
    }

    public interface IUI_Client_ShowProcess
    {
        void ShowProcess(C_ProgressMSG_Timespan s);
        void ShowProgressStr(string v);
    }

    public interface IUI_Client_Pay
    {
        void ShowPayQR(string url);
        void ShowPayInfo(PayInfoDto dto);
        void ShowCurrentMoney(decimal currentMoney, int coin);
    }

    public interface IUI_Client_Reports
    {
        void SendReports(List<NETDATA_Statistics> reports);
    }
}

namespace NORDALIO.Player.Services.Connects
{
    public interface IUI_Client_Net
    {
        void SetOnline(int num, bool connected);
    }
}
