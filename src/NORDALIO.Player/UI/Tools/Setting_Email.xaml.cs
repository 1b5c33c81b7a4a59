using System.Windows.Controls;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 邮件页
    /// </summary>
    public partial class Setting_Email : UserControl
    {
        public Setting_Email()
        {
            InitializeComponent();
        }
    }
}
