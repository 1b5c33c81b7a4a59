/*
 * Handles incoming payments for the PayMentWorker flow. Each received amount is added to the
 * worker's running balance, and the UI is shown the new balance and coin count. The pay button is
 * then enabled or disabled by comparing that balance with the worker's Total.
 */
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using Volo.Abp.EventBus;

using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.PayMent
{
    public class PayMentHandler : ILocalEventHandler<PayMentEvent>
    {
        readonly DBHelper db;
        readonly ILogger<PayMentHandler> log;
        readonly PayMentWorker worker;
        readonly UIRPC_Client uiClient;

        public PayMentHandler(DBHelper db, ILogger<PayMentHandler> log, PayMentWorker worker, UIRPC_Client uiclient)
        {
            this.db = db;
            this.log = log;
            this.worker = worker;
            uiClient= uiclient;
        }

        public async Task HandleEventAsync(PayMentEvent eventData)
        {
           // Price of one coin, used to turn coin counts into money; at 2 per coin, an event with
           // Coin 3 adds 6.
           var peerCoin= db.GetVal<decimal>("一个币多少钱");
            if(eventData.Money > 0)
            {
                log.LogCritical($"Incoming money {eventData.Message} [{eventData.Money}]");
                worker.CurrentMoney += eventData.Money;
                uiClient.ShowCurrentMoney(worker.CurrentMoney,PayMentHelpers.GetCurrentCoin(worker.CurrentMoney,peerCoin));
                worker.ShowPayEnable();
            }

            // Money and Coin are handled independently, so one event can carry both; zero or
            // negative values are ignored.
            if(eventData.Coin>0)
            {
                log.LogCritical($"Incoming coin {eventData.Message} [{eventData.Coin}]");
                worker.CurrentMoney += eventData.Coin * peerCoin;
                uiClient.ShowCurrentMoney(worker.CurrentMoney,PayMentHelpers.GetCurrentCoin(worker.CurrentMoney, peerCoin));
                worker.ShowPayEnable();
            }
        }
    }
}
