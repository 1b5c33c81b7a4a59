using System;
using Volo.Abp.EventBus.Local;
using NORDALIO.Player.Services.HW.MDB;

namespace NORDALIO.Player.Services.PayMent
{
    /// <summary>
    /// 刷卡支付：经刷卡器（IMDBHandler）发起收款，刷卡完成（PayOver）即把这笔钱作为 PayMentEvent 发出
    /// </summary>
    public class CardPayServer
    {
        readonly IMDBHandler mdb;
        readonly ILocalEventBus bus;
        readonly object locker = new object();

        public CardPayServer(IMDBHandler mdb, ILocalEventBus bus)
        {
            this.mdb = mdb;
            this.bus = bus;
            mdb.PayOver += Mdb_PayOver;
        }

        public bool IsCardPaying { get; private set; }
        public decimal CurrentTotal { get; private set; }

        internal void Start(decimal total)
        {
            lock (locker)
            {
                IsCardPaying = true;
                CurrentTotal = total;
            }
            mdb.ReadyPay(total);
        }

        private void Mdb_PayOver(object sender, EventArgs e)
        {
            lock (locker)
            {
                if (!IsCardPaying) { return; }
                IsCardPaying = false;
            }
            bus.PublishAsync(new PayMentEvent() { Message = "card pay", Money = CurrentTotal }, false).Wait();
        }

        internal void ExitPay()
        {
            lock (locker)
            {
                if (!IsCardPaying) { return; }
                IsCardPaying = false;
            }
            mdb.StopPay();
        }
    }
}
