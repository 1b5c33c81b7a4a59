using NORDALIO.Enums;

namespace NormalModels
{
    /// <summary>
    /// 投币方式类型
    /// </summary>
    public enum EPayType
    {
        普通,
        微信,
        定制,
        定制B,
        硬币,
        刷卡,
        服务器点播
    }
}
