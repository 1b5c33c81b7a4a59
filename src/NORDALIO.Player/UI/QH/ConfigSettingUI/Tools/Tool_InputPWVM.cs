using System.Windows.Input;
using NORDALIO.Player.QH.UI;

namespace NORDALIO.UI.QH.ConfigSettingUI.Tools
{
    /// <summary>
    /// 进入设置前的输入密码
    /// </summary>
    public class Tool_InputPWVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public Tool_InputPWVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public string b_PW { get; set; }

        public ICommand ConfirmInputPW => new RelayCommand(() => ui.SendConfirmInputPW(b_PW));
        public ICommand CloseInputPW => new RelayCommand(() => ui.SendCloseInputPW());
    }
}
