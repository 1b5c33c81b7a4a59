using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Utils;
using NORDALIO.UI.QH.ConfigSettingUI.Tools;

namespace NORDALIO.Player.Services.PayMent
{
    /// <summary>
    /// 设置 - 支付页: 付款方式, 单价, 微信商户, 币值, 金钱单位, 游戏代币;
    /// 存进数据库 (PayMentWorker, 付款页和游戏列表读的键), 并显示在支付页
    /// </summary>
    public class PayConfigService
    {
        private readonly UIRPC_Server ui;
        private readonly UIRPC_Client uiClient;
        private readonly DBHelper db;
        private readonly LanInit lan;

        public PayConfigService(UIRPC_Server ui, UIRPC_Client uiClient, DBHelper db, LanInit lan)
        {
            this.ui = ui;
            this.uiClient = uiClient;
            this.db = db;
            this.lan = lan;
        }

        internal void Init()
        {
            ui.SavePayConfig += (s, e) =>
            {
                SavePayConfig(e);
                ShowPayConfig();
            };
            ShowPayConfig();
        }

        private void SavePayConfig(PayConfigDto e)
        {
            db.SetVal(MainData.使用微信支付, e.UseWX);
            db.SetVal(MainData.使用投币, e.UseCoin);
            db.SetVal(MainData.使用刷卡, e.UseCard);
            db.SetVal(MainData.游戏单价, e.Price);
            db.SetVal(MainData.微信公众号, e.AppId);
            db.SetVal(MainData.微信商户号, e.MachId);
            db.SetVal(MainData.商户号密匙, e.Key);
            db.SetVal(MainData.一个币多少钱, e.CoinConversionRate);
            db.SetVal(MainData.金钱单位, e.MoneyUnit);
            db.SetVal(MainData.使用游戏代币, e.UserGameCoin);
        }

        private void ShowPayConfig()
        {
            uiClient.SetPayConfigInfo(new PayConfigDto
            {
                UseWX = db.GetVal<bool>(MainData.使用微信支付),
                UseCoin = db.GetVal<bool>(MainData.使用投币),
                UseCard = db.GetVal<bool>(MainData.使用刷卡),
                Price = db.GetVal<decimal>(MainData.游戏单价),
                AppId = db.GetVal(MainData.微信公众号),
                MachId = db.GetVal(MainData.微信商户号),
                Key = db.GetVal(MainData.商户号密匙),
                CoinConversionRate = db.GetVal<decimal>(MainData.一个币多少钱),
                MoneyUnit = db.GetVal(MainData.金钱单位),
                UserGameCoin = db.GetVal<bool>(MainData.使用游戏代币),
                UseGameCoinStr = lan.GetTrans("游戏代币"),
                UseRealCoinStr = lan.GetTrans("现金"),
            });
        }
    }
}
