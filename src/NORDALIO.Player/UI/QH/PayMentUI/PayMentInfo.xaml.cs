using System.Windows.Controls;

namespace NORDALIO.UI.QH.PayMentUI
{
    public partial class PayMentInfo : UserControl
    {
        public PayMentInfo()
        {
            InitializeComponent();
        }
    }
}
