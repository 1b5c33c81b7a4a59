using System.Windows.Controls;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 报表页 (播放记录)
    /// </summary>
    public partial class Setting_Data : UserControl
    {
        public Setting_Data()
        {
            InitializeComponent();
        }
    }
}
