using System.Windows.Input;
using NORDALIO.Player.QH.UI;

namespace NORDALIO.UI.QH.ConfigSettingUI.Tools
{
    /// <summary>
    /// 设置 - 场地信息页: 密码, 游戏开始倒计时, 播放时间
    /// </summary>
    public class Setting_SystemVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public Setting_SystemVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public string b_ManagerPW { get; set; }
        public string b_OpPW { get; set; }
        public double b_GameStartCountdown { get; set; }
        public double b_PlayingTime { get; set; }

        public ICommand SavePW => new RelayCommand(() => ui.SendSavePW(new SavePWDto
        {
            OpPW = b_OpPW,
            ManagerPW = b_ManagerPW,
            GameStartCountdown = b_GameStartCountdown,
            PlayingTime = b_PlayingTime,
        }));
    }
}
