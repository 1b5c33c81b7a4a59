/*
 * Holds the current order's payment state (total, received money, chosen pay type) and runs as a
 * one-shot Quartz job that never returns. When it starts, it loads the WeChat Pay settings and
 * subscribes to the UI's pay-type and close events. It then ticks once a second, counting
 * CountDown down, reporting it to the UI and publishing PayFail when it runs out. PayMentHandler
 * adds incoming money to CurrentMoney and calls ShowPayEnable; Pay deducts the order total.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Quartz;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player.Services.PayMent
{
    public class PayMentWorker : QuartzBackgroundWorkerBase
    {
        readonly ILocalEventBus bus;
        readonly ILogger<PayMentWorker> log;
        readonly IOptionsMonitor<NormalConfig> op;
        readonly UIRPC_Server ui;
        readonly DBHelper db;
        readonly CardPayServer cardpay;
        readonly UIRPC_Client uiClient;
        readonly WXPaymentServer wx;
        readonly WxPayMent wxinstance;

        public PayMentWorker(UIRPC_Client uiclient, UIRPC_Server ui, DBHelper db, CardPayServer cardpay, ILocalEventBus bus, ILogger<PayMentWorker> log, IOptionsMonitor<NormalConfig> op,WXPaymentServer wx,WxPayMent wxinstance)
        {
            JobDetail = JobBuilder.Create<PayMentWorker>().Build();
            // A single firing ten seconds after construction; Execute then loops for the life of
            // the application.
            Trigger = TriggerBuilder.Create().StartAt(DateTimeOffset.Now.AddSeconds(10)).Build();
            this.uiClient = uiclient;
            this.ui = ui;
            this.db = db;
            this.cardpay = cardpay;
            this.bus = bus;
            this.log = log;
            this.op = op;
            this.wx = wx;
            this.wxinstance = wxinstance;
        }
        public int CostCoin { get; set; }
        /// <summary>
        /// -1 means no countdown is running; a positive value is the number of seconds left before
        /// the payment fails.
        /// </summary>
        public int CountDown { get; set; } = -1;
        public decimal CurrentMoney { get; set; }
        public NormalModels.EPayType CurrentPayType { get; set; }
        public int PlayPeople { get; set; }
        public decimal Total { get; set; }
        public decimal UnitPrice { get; set; }
        public string GameName { get; internal set; }
        public string GameCode { get; internal set; }

        public override async Task Execute(IJobExecutionContext context)
        {
            #region 微信支付设置, 界面的付款按钮
            WxPayMent.ConfigDto c = new WxPayMent.ConfigDto();
            c.appid = db.GetVal("微信公众号");
            c.key = db.GetVal("商户号密匙");
            c.mchid = db.GetVal("微信商户号");

            // Only a complete set of settings replaces the WeChat Pay configuration; otherwise the
            // configuration WxPayMent already holds stays in use.
            if (!string.IsNullOrEmpty(c.appid) && !string.IsNullOrWhiteSpace(c.key) && !string.IsNullOrEmpty(c.mchid))
            {
                wxinstance.Init(c);
            }

            ui.ClickPayType += (s, e) =>
            {
                // The UI sends a button index: 0 coin, 1 card, 2 cash, 3 WeChat, and anything else
                // 普通. Card and WeChat charge the full Total, not the part still owed.
                switch (e)
                {
                    case 0:
                        CurrentPayType = NormalModels.EPayType.硬币;
                        break;
                    case 1:
                        CurrentPayType = NormalModels.EPayType.刷卡;
                        cardpay.Start(Total);
                        break;
                    case 2:
                        CurrentPayType = NormalModels.EPayType.现金;
                        break;
                    case 3:
                        CurrentPayType = NormalModels.EPayType.微信;
                        wx.Start(GameName,Total);
                        break;
                    default:
                        CurrentPayType = NormalModels.EPayType.普通;
                        break;
                }
                uiClient.SetCurrentPay(e);
                // The coin-or-cash display is on only for index 0, and only when the 使用游戏代币
                // setting is enabled.
                if (db.GetVal<bool>("使用游戏代币"))
                {
                    uiClient.SetShowCoinOrCash(e == 0);
                }
                else
                {
                    uiClient.SetShowCoinOrCash(false);
                }
            };
            ui.ClosePay += async (s, e) =>
            {
                CountDown = -1;
                await bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.NeedFree), false);
            };

            #endregion
            while (true)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));

                // Starting from 3, the UI is shown 2 and then 1. On the third tick the value
                // reaches 0, is reset to -1, PayFail is published and that tick's display is
                // skipped. While idle, the UI receives -1 every second.
                if (CountDown > 0)
                {
                    CountDown--;
                }
                if (CountDown == 0)
                {
                    CountDown = -1;
                    await bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.PayFail), false);
                    continue;
                }

                this.uiClient.PayCountDown(CountDown);
            }
        }

        public void ShowPayEnable()
        {
            this.uiClient.ShowPayInfoEnable(CanPay());
        }

        internal bool CanPay()
        {
            return CurrentMoney >= Total;
        }

        internal void ExitPay()
        {
            cardpay.ExitPay();
            wx.ExitPay();
        }

        /// <summary>
        /// Deducts the order total and keeps the excess as credit for the next order: 25 received
        /// for a total of 20 leaves 5.
        /// </summary>
        internal void Pay()
        {
            log.LogCritical($"Pay for success [{CurrentMoney}] [{Total}] [{PlayPeople}] [{UnitPrice}]");
            CurrentMoney -= Total;
        }
    }
}
