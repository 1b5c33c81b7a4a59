using System.Windows.Controls;

namespace NORDALIO.UI.QH.ProcessUI
{
    public partial class ProcessInfo_VBox : UserControl
    {
        public ProcessInfo_VBox()
        {
            InitializeComponent();
        }
    }
}
