using System.Windows.Controls;

namespace NORDALIO.UI.QH.Pub
{
    public partial class MessageWin : UserControl
    {
        public MessageWin()
        {
            InitializeComponent();
        }
    }
}
