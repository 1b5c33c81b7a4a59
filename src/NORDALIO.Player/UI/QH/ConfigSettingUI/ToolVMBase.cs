using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services;

namespace NORDALIO.UI.QH.ConfigSettingUI
{
    /// <summary>
    /// 设置界面: 左侧页签, 语言, LOGO, 退出
    /// </summary>
    public abstract class ToolVMBase : VMBase
    {
        private readonly UIRPC_Server ui;

        protected ToolVMBase(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        /// <summary>
        /// 语言名
        /// </summary>
        public ObservableCollection<string> b_lans { get; } = new ObservableCollection<string>();

        /// <summary>
        /// 当前语言 (播放器设置它时不回发)
        /// </summary>
        public int _b_selected;

        public int b_selected
        {
            get => _b_selected;
            set
            {
                _b_selected = value;
                if (value >= 0) // 语言列表清空时列表回写 -1
                {
                    ui.SendChangeLan(value);
                }
            }
        }

        /// <summary>
        /// 各页签按钮是否显示, 以 (int)ETabName 为索引; 改一项界面就刷新
        /// </summary>
        public ObservableCollection<Visibility> b_leftbtnv { get; } = new ObservableCollection<Visibility>(new Visibility[Enum.GetValues<ETabName>().Length]);

        public ImageSource b_Logo { get; set; }
        /// <summary>
        /// 定制 LOGO
        /// </summary>
        public Visibility b_LogoVis { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// 默认 LOGO
        /// </summary>
        public Visibility b_LogoVis2 { get; set; }

        /// <summary>
        /// 参数: ETabName
        /// </summary>
        public ICommand TabChanged => new RelayCommand(o => ui.SendTabChanged((ETabName)o));
        public ICommand ClickExitTool => new RelayCommand(() => ui.SendClickExitTool());
    }

    public class ToolVM : ToolVMBase
    {
        public ToolVM(UIRPC_Server ui) : base(ui)
        {
        }
    }

    /// <summary>
    /// 极简版 (mini)
    /// </summary>
    public class ToolVM2 : ToolVMBase
    {
        public ToolVM2(UIRPC_Server ui) : base(ui)
        {
        }
    }
}
