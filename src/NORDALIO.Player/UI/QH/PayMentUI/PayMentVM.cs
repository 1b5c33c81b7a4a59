using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using NORDALIO.Player.QH.UI;

namespace NORDALIO.UI.QH.PayMentUI
{
    /// <summary>
    /// 支付页. 支付方式 0 投币, 1 刷卡, 2 现金, 3 扫码
    /// </summary>
    public class PayMentVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public PayMentVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public string b_Name { get; set; }
        public string b_People { get; set; }
        public string b_Price { get; set; }
        public string b_PriceUnit { get; set; }
        public string b_Totol { get; set; }
        public int b_TotalCoin { get; set; }
        public string b_Countdown { get; set; }
        public string b_Money { get; set; }
        public int b_Coin { get; set; }
        public ImageSource b_QR { get; set; }
        public Visibility b_ShowQR { get; set; } = Visibility.Collapsed;
        public Visibility b_PayEnable { get; set; } = Visibility.Collapsed;
        public Visibility b_UseCoin { get; set; } = Visibility.Collapsed;
        public Visibility b_UseCash { get; set; } = Visibility.Visible;
        /// <summary>
        /// 可用的支付方式 (按序号); 改一项界面就刷新
        /// </summary>
        public ObservableCollection<Visibility> b_selectedv3 { get; } = new ObservableCollection<Visibility>(new Visibility[4]);
        /// <summary>
        /// 当前的支付方式
        /// </summary>
        public bool[] b_selected { get; set; } = new bool[4];

        public System.Windows.Input.ICommand c_PayType => new RelayCommand(o => ui.SendClickPayType(Convert.ToInt32(o)));

        public System.Windows.Input.ICommand c_CofirmPay => new RelayCommand(() => ui.SendClickCofirmPay());

        public System.Windows.Input.ICommand c_ClosePay => new RelayCommand(() => ui.SendClosePay());
    }
}
