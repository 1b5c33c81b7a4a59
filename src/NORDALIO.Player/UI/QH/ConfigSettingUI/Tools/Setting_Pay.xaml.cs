using System.Windows.Controls;

namespace NORDALIO.UI.QH.ConfigSettingUI.Tools
{
    /// <summary>
    /// 设置 - 支付页
    /// </summary>
    public partial class Setting_Pay : UserControl
    {
        public Setting_Pay()
        {
            InitializeComponent();
        }
    }
}
