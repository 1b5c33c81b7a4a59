/*
 * Lists the payment methods a play can be charged through.
 */
namespace NormalModels
{
    /// <summary>
    /// 支付类型
    /// </summary>
    public enum EPayType
    {
        普通,
        微信,
        定制,
        定制B,
        硬币,
        刷卡,
        服务器点播,
        现金,
        游戏代币
    }
}
