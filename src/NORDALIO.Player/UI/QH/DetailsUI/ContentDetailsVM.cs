using System.Windows;
using System.Windows.Media;
using NORDALIO.Player.QH.UI;

namespace NORDALIO.UI.QH.DetailsUI
{
    /// <summary>
    /// 游戏详情页
    /// </summary>
    public class ContentDetailsVM : VMBase
    {
        protected readonly UIRPC_Server ui;

        public ContentDetailsVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        /// <summary>
        /// 一个座位: 在线, 选中
        /// </summary>
        public class SeatDto
        {
            public int Index { get; set; }
            /// <summary>
            /// 座位号, 从 1 起 (M161 是 1)
            /// </summary>
            public int Number => Index + 1;
            public bool Online { get; set; }
            public bool Selected { get; set; }
        }

        public string b_Name { get; set; }
        public string b_Introduce { get; set; }
        public ImageSource b_Img { get; set; }
        public int b_Hot { get; set; }
        public int b_Star { get; set; }
        public string b_Type { get; set; }
        public List<string> b_Tips { get; set; }
        public string b_Time { get; set; }
        public string b_Price { get; set; }
        /// <summary>
        /// 在线的座位
        /// </summary>
        public List<SeatDto> b_Seats { get; set; }
        public Visibility b_Favorite { get; set; } = Visibility.Collapsed;
        public Visibility b_Favorite_N { get; set; }
        public Visibility b_ConfirmEnable { get; set; }
        public Visibility b_LogoVis { get; set; } = Visibility.Collapsed;
        public Visibility b_LogoVis2 { get; set; }
        public ImageSource b_Logo { get; set; }

        public System.Windows.Input.ICommand c_ContentBack => new RelayCommand(() => ui.SendContentBack());

        public System.Windows.Input.ICommand c_CofirmContent => new RelayCommand(() => ui.SendClickCofirmContent());

        public System.Windows.Input.ICommand c_Favorite => new RelayCommand(() => ui.SendClickFavorite(b_Favorite != Visibility.Visible));
    }
}
