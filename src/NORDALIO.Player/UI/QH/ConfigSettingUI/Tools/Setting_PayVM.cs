using System.Windows.Input;
using NORDALIO.Player.QH.UI;

namespace NORDALIO.UI.QH.ConfigSettingUI.Tools
{
    /// <summary>
    /// 设置 - 支付页: 支付方式, 单价, 微信商户, 币
    /// </summary>
    public class Setting_PayVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public Setting_PayVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public bool b_UseWX { get; set; }
        public bool b_UseCoin { get; set; }
        public bool b_UseCard { get; set; }
        public decimal b_Price { get; set; }
        public string b_AppID { get; set; }
        public string b_MachID { get; set; }
        public string b_Key { get; set; }
        public decimal b_CoinConversionRate { get; set; }
        public string b_MoneyUnit { get; set; }
        /// <summary>
        /// 游戏代币 / 真币 的显示名
        /// </summary>
        public string UserGameCoinStr { get; set; }
        public string UserRealCoinStr { get; set; }
        /// <summary>
        /// 当前所用的币的显示名
        /// </summary>
        public string b_UseGameCoinStr { get; set; }

        /// <summary>
        /// 使用游戏代币
        /// </summary>
        public bool b_UseGameCoin { get; set; }

        public ICommand SavePayConfig => new RelayCommand(() => ui.SendSavePayConfig(new PayConfigDto
        {
            UseWX = b_UseWX,
            UseCoin = b_UseCoin,
            UseCard = b_UseCard,
            Price = b_Price,
            AppId = b_AppID,
            MachId = b_MachID,
            Key = b_Key,
            CoinConversionRate = b_CoinConversionRate,
            MoneyUnit = b_MoneyUnit,
            UseGameCoinStr = UserGameCoinStr,
            UseRealCoinStr = UserRealCoinStr,
            UserGameCoin = b_UseGameCoin,
        }));
    }
}
