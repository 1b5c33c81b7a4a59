using System.Windows.Controls;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 模拟游戏页
    /// </summary>
    public partial class Setting_Control : UserControl, ISetting_Control
    {
        public Setting_Control()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// 时光机的模拟游戏页: 同一页面, 轴数由 Setting_Control_Config 给出
    /// </summary>
    public class Setting_Control_TimeMachine : Setting_Control
    {
    }
}
