/*
 * Runs one WeChat Pay QR payment at a time. Start creates the order and shows its QR code, a
 * background task polls the order every five seconds until it is paid, and a paid order is
 * published as a PayMentEvent for the handlers to credit. IsWxPaying and CurrentPayBllNum are the
 * shared state; clearing the flag in ExitPay, or starting a new order, stops the polling.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.EventBus.Local;
using NORDALIO.Player.QH.UI;

namespace NORDALIO.Player.Services.PayMent
{
    public class WXPaymentServer
    {
        readonly WxPayMent wx;
        readonly IUI_Client_Pay ui;
        readonly ILocalEventBus bus;
        Random random=new Random();

        public WXPaymentServer(WxPayMent wx,IUI_Client_Pay ui,ILocalEventBus bus)
        {
            this.wx = wx;
            this.ui = ui;
            this.bus = bus;
        }

        public bool IsWxPaying { get; set; }
        public string CurrentPayBllNum { get; private set; }
        public decimal CurrentTotal { get; set; }

        internal void Start(string name,decimal total)
        {
            if (total <= 0) { return; }
            if (IsWxPaying) { return; }
            IsWxPaying = true;
            var dto = new WxPayMent.PayDto();
            // The order description is the game name plus a two-digit number from 10 to 98.
            dto.body = $"{name} {random.Next(10,99)}";
            dto.totalFee= CurrentTotal = total;
            dto.overMins = 10;
            var url= wx.GetPayUrl(dto);
            // GetPayUrl is a blocking network call; if ExitPay ran in the meantime, the QR code is
            // not shown.
            if (!IsWxPaying)
            {
                return;
            }
            if (url.IsSuccess)
            {
                CurrentPayBllNum = url.outTradeNo;
                ui.ShowPayQR(url.url);
                new Task(WaitPay, CurrentPayBllNum).Start();
            }
            else
            {
                IsWxPaying= false; 
            }
        }

        private void WaitPay(object order)
        {
            var bll = (string)order;
            while (IsWxPaying && bll == CurrentPayBllNum)
            {
                System.Threading.Thread.Sleep(5000);
                if (IsWxPaying && bll == CurrentPayBllNum && wx.GetResult(bll))
                {
                    // Waits for the handlers to finish before clearing the flag; the amount
                    // credited is the total of the order being polled.
                    bus.PublishAsync(new PayMentEvent() { Message="wechat pay",Money=CurrentTotal}, false).Wait();
                    IsWxPaying = false;
                    break;
                }
            }
        }

        internal void ExitPay()
        {
            if (IsWxPaying) { 
                IsWxPaying = false;
                try
                {
                    // Failures closing the remote order are ignored; the local payment is already
                    // marked as ended.
                    if (!string.IsNullOrWhiteSpace(CurrentPayBllNum))
                    {
                        wx.Close(CurrentPayBllNum);
                    }
                }
                catch { }
            }
        }
    }
}
