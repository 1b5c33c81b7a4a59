namespace NORDALIO.Mdb.Card
{
    /// <summary>
    /// 刷卡服务提供（Card_Service2 的 MDBRpcReciver），播放器 MDBHandler3 调用
    /// </summary>
    public interface IMDBRpcClient
    {
        void ReadyPay(decimal money);
        void StopPay();
    }

    /// <summary>
    /// 播放器提供（MDBHandler3），刷卡服务在卡支付后调用
    /// </summary>
    public interface IMDBRpcServer
    {
        void ServerPayOver();
        void ServerPayErro();
    }
}
