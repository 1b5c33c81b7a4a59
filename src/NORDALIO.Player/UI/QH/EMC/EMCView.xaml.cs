using System.Windows.Controls;

namespace NORDALIO.UI.QH.EMC
{
    /// <summary>
    /// 急停时盖在最上层
    /// </summary>
    public partial class EMCView : UserControl
    {
        public EMCView()
        {
            InitializeComponent();
        }
    }
}
