using NORDALIO.Player.QH.UI;

namespace NORDALIO.UI.QH.ProcessUI
{
    /// <summary>
    /// 播放进度
    /// </summary>
    public class ProgressVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public ProgressVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public string b_TimeStr { get; set; }
        public double b_Value { get; set; }
        public string b_Str { get; set; }

        public System.Windows.Input.ICommand c_Stop => new RelayCommand(() => ui.SendClickStop());

        public System.Windows.Input.ICommand c_Projected => new RelayCommand(() => ui.SendClickProjected());
    }
}
