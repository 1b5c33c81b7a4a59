using System.Windows.Controls;
using NORDALIO.Player.QH.UI.vms;

namespace NORDALIO.Player.UI
{
    public partial class InitialPage : UserControl
    {
        public InitialPage(InitialPageVM vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
