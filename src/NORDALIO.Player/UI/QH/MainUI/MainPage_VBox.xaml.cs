using System.Windows.Controls;

namespace NORDALIO.UI.QH.MainUI
{
    public partial class MainPage_VBox : UserControl
    {
        public MainPage_VBox()
        {
            InitializeComponent();
        }
    }
}
