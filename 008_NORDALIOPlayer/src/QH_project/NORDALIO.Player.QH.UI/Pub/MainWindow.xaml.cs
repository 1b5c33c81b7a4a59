using System.Windows;

namespace NORDALIO.UI.QH.Pub
{
    public partial class MainWindow : Window
    {
        public MainWindow(MainVM vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
