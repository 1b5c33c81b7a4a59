namespace NORDALIO.RPC;

// 付款方式 on the Unity UI link (values as NoUIMapper names them)
public enum NETENUM_PAY_MODE
{
    NULL,
    刷卡支付,
    投币支付,
    扫码支付,
}
