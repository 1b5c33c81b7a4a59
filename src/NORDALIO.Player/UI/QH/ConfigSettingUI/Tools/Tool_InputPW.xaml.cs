using System.Windows.Controls;

namespace NORDALIO.UI.QH.ConfigSettingUI.Tools
{
    /// <summary>
    /// 进入设置前的输入密码
    /// </summary>
    public partial class Tool_InputPW : UserControl
    {
        public Tool_InputPW()
        {
            InitializeComponent();
        }
    }
}
