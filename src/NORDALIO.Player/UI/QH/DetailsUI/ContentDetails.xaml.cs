using System.Windows.Controls;

namespace NORDALIO.UI.QH.DetailsUI
{
    public partial class ContentDetails : UserControl
    {
        public ContentDetails()
        {
            InitializeComponent();
        }
    }
}
