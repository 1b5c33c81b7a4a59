using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using NORDALIO.Player.Services;
using NORDALIO.Player.UI.Tools;
using NORDALIO.UI.QH.ConfigSettingUI.Tools;

namespace NORDALIO.UI.QH.ConfigSettingUI
{
    /// <summary>
    /// 设置界面: 左侧页签, 右侧当前页签的页面
    /// </summary>
    public partial class ToolInfo : UserControl
    {
        private readonly Dictionary<ETabName, object> pages;

        public ToolInfo(Setting_Data data, Setting_Email email, Setting_Price price, Setting_Version version, Setting_Pay pay, Setting_System sys, ISetting_Control control)
        {
            InitializeComponent();
            // 场地信息, ContentSetting, Update 的页面按其处理者 (PassWordUIHanlder, UIGameConfigSettingHandler, VerWorker) 所填的 VM 定;
            // 系统维护, 键盘布局, 离线卡片 三个只给管理员的页签, 依次给报表, 邮件, 支付页
            pages = new Dictionary<ETabName, object>
            {
                [ETabName.模拟游戏] = control,
                [ETabName.系统维护] = data,
                [ETabName.键盘布局] = email,
                [ETabName.离线卡片] = pay,
                [ETabName.场地信息] = sys,
                [ETabName.ContentSetting] = price,
                [ETabName.Update] = version,
            };
        }

        private void Tab_Click(object sender, RoutedEventArgs e)
        {
            page.Content = pages[(ETabName)((Button)sender).CommandParameter];
        }
    }
}
