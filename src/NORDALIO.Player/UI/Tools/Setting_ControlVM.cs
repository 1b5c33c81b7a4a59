using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NORDALIO.Player.QH.UI;
using NORDALIO.UI.QH;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 模拟游戏页: 手动控制电缸 (轴), 特效开关, 升/降/回原点
    /// </summary>
    public class Setting_ControlVM : VMBase
    {
        /// <summary>
        /// 电动板和特效板上的特效数
        /// </summary>
        const int EFF_COUNT = 24;

        private readonly UIRPC_Server ui;

        public Setting_ControlVM(UIRPC_Server ui, Setting_Control_Config config)
        {
            this.ui = ui;
            B_Axs = Enumerable.Range(0, config.AxNum).Select(i => new AxDto { Index = i }).ToList();
            B_Effs = Enumerable.Range(0, EFF_COUNT).Select(i => new EffDto { Index = i, Name = (i + 1).ToString() }).ToList();
        }

        public List<AxDto> B_Axs { get; set; }
        /// <summary>
        /// 特效, 名称由 UIRPC_Client.ShowEffNames 给出
        /// </summary>
        public List<EffDto> B_Effs { get; set; }

        public class AxDto
        {
            public int Index { get; set; }
            /// <summary>
            /// 电缸高度 0 - 1023
            /// </summary>
            public double Value { get; set; }
        }

        public class EffDto : VMBase
        {
            public int Index { get; set; }
            public string Name { get; set; }
            public bool Val { get; set; }
        }

        /// <summary>
        /// 参数: AxDto
        /// </summary>
        public ICommand ControlAx => new RelayCommand(o => ui.SendControlAx(((AxDto)o).Index, ((AxDto)o).Value));
        /// <summary>
        /// 参数: EffDto (开关后的 Val)
        /// </summary>
        public ICommand ControlEff => new RelayCommand(o => ui.SendControlEff(((EffDto)o).Index, ((EffDto)o).Val));
        public ICommand ServoUp => new RelayCommand(() => ui.SendServoUp());
        public ICommand ServoDown => new RelayCommand(() => ui.SendServoDown());
        public ICommand Origin => new RelayCommand(() => ui.SendOrigin());
        public ICommand CloseLocal => new RelayCommand(() => ui.SendCloseLocal());
        public ICommand RebootLocal => new RelayCommand(() => ui.SendRebootLocal());
    }

    /// <summary>
    /// 时光机 (4 轴 2 人) 的模拟游戏页
    /// </summary>
    public class Setting_ControlVM_TimeMachine : Setting_ControlVM
    {
        public Setting_ControlVM_TimeMachine(UIRPC_Server ui, Setting_Control_Config config) : base(ui, config)
        {
        }
    }

    /// <summary>
    /// 模拟游戏页的机型参数: 轴数, 人数
    /// </summary>
    public class Setting_Control_Config
    {
        public int AxNum { get; set; }
        public int People { get; set; }
    }
}
