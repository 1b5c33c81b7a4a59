namespace NORDALIO.UI.QH.ConfigSettingUI.Tools
{
    /// <summary>
    /// 支付设置 (设置 - 支付页 与 播放器之间)
    /// </summary>
    public class PayConfigDto
    {
        public bool UseWX { get; set; }
        public bool UseCoin { get; set; }
        public bool UseCard { get; set; }
        /// <summary>
        /// 一个币多少钱
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 微信公众号
        /// </summary>
        public string AppId { get; set; }
        /// <summary>
        /// 微信商户号
        /// </summary>
        public string MachId { get; set; }
        /// <summary>
        /// 商户号密匙
        /// </summary>
        public string Key { get; set; }
        public decimal CoinConversionRate { get; set; }
        public string MoneyUnit { get; set; }
        public string UseGameCoinStr { get; set; }
        public string UseRealCoinStr { get; set; }
        /// <summary>
        /// 使用游戏代币
        /// </summary>
        public bool UserGameCoin { get; set; }
    }
}
