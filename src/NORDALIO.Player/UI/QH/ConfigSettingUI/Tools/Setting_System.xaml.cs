using System.Windows.Controls;

namespace NORDALIO.UI.QH.ConfigSettingUI.Tools
{
    /// <summary>
    /// 设置 - 场地信息页
    /// </summary>
    public partial class Setting_System : UserControl
    {
        public Setting_System()
        {
            InitializeComponent();
        }
    }
}
