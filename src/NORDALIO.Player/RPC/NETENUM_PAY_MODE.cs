namespace NORDALIO.RPC;

// Unity 界面连接上的付款方式 (NoUIMapper 与 EPayType 互转)
public enum NETENUM_PAY_MODE
{
    NULL,
    刷卡支付,
    投币支付,
    扫码支付,
}
