/*
 * Handles payments for the U3D front end, which keeps its balance in the static AppStates.Pay
 * rather than in a worker. Incoming money and coins are credited there, and the UI is sent the
 * updated pay info. A payment-type click starts a card or WeChat charge for the amount still owed.
 * An exit click cancels both channels and asks the main state machine to return to free.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player._U3D;
using static NORDALIO.Player._U3D.AppStates;

namespace NORDALIO.Player.Services.PayMent
{
    public class PayMentHandler_U3d : ILocalEventHandler<PayMentEvent>,
        ILocalEventHandler<PayClickEvent>
    {
        readonly ILogger<PayMentHandler_U3d> log;
        readonly DBHelper db;
        readonly UIRpcClientAdapter ui;
        readonly ILocalEventBus bus;
        readonly CardPayServer cardpay;
        readonly WXPaymentServer wx;

        public PayMentHandler_U3d(ILogger<PayMentHandler_U3d> log, DBHelper db, UIRpcClientAdapter ui, ILocalEventBus bus,CardPayServer cardpay,WXPaymentServer wx)
        {
            this.log = log;
            this.db = db;
            this.ui = ui;
            this.bus = bus;
            this.cardpay = cardpay;
            this.wx = wx;
        }

        public async Task HandleEventAsync(PayMentEvent eventData)
        {
            var peerCoin = db.GetVal<decimal>("一个币多少钱");
            if (eventData.Money > 0)
            {
                log.LogCritical($"Incoming money {eventData.Message} [{eventData.Money}]");
                Pay.Income(eventData.Money);
            }

            if (eventData.Coin > 0)
            {
                log.LogCritical($"Incoming coin {eventData.Message} [{eventData.Coin}]");
                Pay.Income(eventData.Coin * peerCoin);
            }
            // Recomputed and sent after every payment event, even one that carries neither money
            // nor coins.
            Pay.CurrentCoin = PayMentHelpers.GetCurrentCoin(Pay.CurrentMoney, peerCoin);
            this.ui.SendPayInfo();
        }

        public async Task HandleEventAsync(PayClickEvent eventData)
        {
            if(eventData.Exit)
            {
                ExitPay();
                // Passing false publishes at once instead of waiting for the unit of work to
                // complete; no pay info is sent on exit.
                await bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.NeedFree), false);
                return;
            }
            
            switch (eventData.Type)
            {
                case NormalModels.EPayType.刷卡:
                    // Only the remaining balance is charged, and only when something is owed: a
                    // total of 30 with 10 already paid starts a card charge of 20.
                    if(AppStates.CurrentSelected.TotalPrice-Pay.CurrentMoney>0)
                    {
                        cardpay.Start(AppStates.CurrentSelected.TotalPrice-Pay.CurrentMoney);
                    }
                    break;

                case NormalModels.EPayType.现金:
                    break;

                case NormalModels.EPayType.微信:
                    // The amount is not checked here; WXPaymentServer.Start itself ignores a
                    // non-positive amount or a payment already in progress.
                    wx.Start(AppStates.CurrentSelected.GameName,AppStates.CurrentSelected.TotalPrice-Pay.CurrentMoney);
                    break;
                case NormalModels.EPayType.硬币:
                    break;
                case NormalModels.EPayType.游戏代币:
                    break;
                default:
                    break;
            }
            this.ui.SendPayInfo();
        }

        internal void ExitPay()
        {
            cardpay.ExitPay();
            wx.ExitPay();
        }
    }
}
