using System.Windows;
using System.Windows.Input;
using NORDALIO.Player.QH.UI;
using NORDALIO.UI.QH;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 版本页: 本地/服务器版本, 有新版本时显示更新按钮
    /// </summary>
    public class Setting_VersionVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public Setting_VersionVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public string b_msg { get; set; }
        public Visibility b_v { get; set; } = Visibility.Collapsed;

        public ICommand UpDate => new RelayCommand(() => ui.SendUpDate());
    }
}
