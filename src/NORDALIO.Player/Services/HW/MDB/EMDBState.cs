namespace NORDALIO.Player.Services.HW.MDB
{
    public enum EMDBState
    {
        初始化中,
        空闲,
        准备发起付款,
        卡头开始付款,
        支付成功,
        支付取消,
        支付超时,
    }
}
