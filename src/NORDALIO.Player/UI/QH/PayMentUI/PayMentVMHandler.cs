using System.Windows;
using QRCoder;
using NORDALIO.UI.QH.Pub;

namespace NORDALIO.UI.QH.PayMentUI
{
    /// <summary>
    /// 写支付页
    /// </summary>
    public class PayMentVMHandler
    {
        private readonly PayMentVM vm;

        public PayMentVMHandler(PayMentVM vm)
        {
            this.vm = vm;
        }

        public void SetCurrentPay(int index)
        {
            vm.RS(o => o.b_selected, Enumerable.Range(0, vm.b_selected.Length).Select(i => i == index).ToArray());
        }

        /// <summary>
        /// 支付地址 (微信 code_url) 画成二维码
        /// </summary>
        public void SetQR(string url)
        {
            var png = new PngByteQRCode(new QRCodeGenerator().CreateQrCode(url, QRCodeGenerator.ECCLevel.Q)).GetGraphic(10);
            vm.RS(o => o.b_QR, ImageHelper.LoadImage(png));
        }

        public void SetGameName(string v) => vm.RS(o => o.b_Name, v);

        public void SetPeople(int v) => vm.RS(o => o.b_People, v.ToString());

        public void SetPrice(string v) => vm.RS(o => o.b_Price, v);

        public void SetPriceUnit(string v) => vm.RS(o => o.b_PriceUnit, v);

        public void SetCountDown(int v) => vm.RS(o => o.b_Countdown, v.ToString());

        public void SetTotal(decimal v) => vm.RS(o => o.b_Totol, v.ToString("F2"));

        public void SetEnablePay(bool[] enables)
        {
            for (int i = 0; i < Math.Min(enables.Length, vm.b_selectedv3.Count); i++)
            {
                vm.b_selectedv3[i] = enables[i] ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
