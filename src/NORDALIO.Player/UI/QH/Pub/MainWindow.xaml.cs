using System.Windows;

namespace NORDALIO.UI.QH.Pub
{
    public partial class MainWindow : Window
    {
        public MainWindow(MainVM vm, NORDALIO.Player.LoadingWinVM loadingVM)
        {
            InitializeComponent();
            DataContext = vm;
            loading.DataContext = loadingVM;
        }
    }
}
