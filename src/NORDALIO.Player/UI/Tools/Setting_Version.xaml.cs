using System.Windows.Controls;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 版本页
    /// </summary>
    public partial class Setting_Version : UserControl
    {
        public Setting_Version()
        {
            InitializeComponent();
        }
    }
}
