using System;

namespace NORDALIO.Player.Services.HW.MDB
{
    /// <summary>
    /// 刷卡器（MDB）处理：MDBHandler/MDBHandler2 直连串口，MDBHandler3 经 UDP RPC 连刷卡服务
    /// </summary>
    public interface IMDBHandler
    {
        event EventHandler PayOver;
        void Init();
        void ReadyPay(decimal money);
        void StopPay();
    }
}
