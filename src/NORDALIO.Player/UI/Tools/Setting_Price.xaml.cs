using System.Windows.Controls;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 内容设置页
    /// </summary>
    public partial class Setting_Price : UserControl
    {
        public Setting_Price()
        {
            InitializeComponent();
        }
    }
}
