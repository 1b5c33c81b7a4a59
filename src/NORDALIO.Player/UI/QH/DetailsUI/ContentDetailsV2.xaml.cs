using System.Windows.Controls;

namespace NORDALIO.UI.QH.DetailsUI
{
    public partial class ContentDetailsV2 : UserControl
    {
        public ContentDetailsV2()
        {
            InitializeComponent();
        }
    }
}
