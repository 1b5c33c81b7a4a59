using System.Windows.Controls;

namespace NORDALIO.UI.QH.MainUI
{
    /// <summary>
    /// 主页 (内容是 MainPage_VBox)
    /// </summary>
    public partial class MainPage : UserControl
    {
        public MainPage(MainPageVM vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
