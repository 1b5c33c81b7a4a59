using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Win32;
using NORDALIO.Player.QH.UI;
using NORDALIO.UI.QH;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 内容设置页 (单价, 排序, 星级, 时长)
    /// </summary>
    public class Setting_PriceVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public Setting_PriceVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public List<GameSettingDto> B_Infos { get; set; }
        public int b_MaxPage { get; set; }
        public int b_MaxCount { get; set; }
        public int b_page { get; set; }

        public class GameSettingDto : GameSettingDto_VM
        {
            public GameSettingDto(GameSettingDto_VM o)
            {
                GameCode = o.GameCode;
                GameName = o.GameName;
                Price = o.Price;
                Sorting = o.Sorting;
                Stars = o.Stars;
                Time = o.Time;
                Tips = o.Tips;
            }
        }

        public ICommand ChangeGameSettingPrice => new RelayCommand(o => ui.SendChangeGameSettingPrice(((GameSettingDto)o).GameCode, ((GameSettingDto)o).Price));
        public ICommand ChangeGameSettingSorting => new RelayCommand(o => ui.SendChangeGameSettingSorting(((GameSettingDto)o).GameCode, ((GameSettingDto)o).Sorting));
        public ICommand ChangeGameSettingStars => new RelayCommand(o => ui.SendChangeGameSettingStars(((GameSettingDto)o).GameCode, ((GameSettingDto)o).Stars));
        public ICommand ChangeGameSettingTime => new RelayCommand(o => ui.SendChangeGameSettingTime(((GameSettingDto)o).GameCode, ((GameSettingDto)o).Time));

        public ICommand GameSettingFirstPage => new RelayCommand(() => ui.SendGameSettingFirstPage());
        public ICommand GameSettingLastPage => new RelayCommand(() => ui.SendGameSettingLastPage());
        public ICommand GameSettingNextPage => new RelayCommand(() => ui.SendGameSettingNextPage());
        public ICommand GameSettingPrevPage => new RelayCommand(() => ui.SendGameSettingPrevPage());
        /// <summary>
        /// 参数: 搜索框的文字
        /// </summary>
        public ICommand GameSettingSearch => new RelayCommand(o => ui.SendGameSettingSearch(o as string ?? ""));

        /// <summary>
        /// 从 Excel 导入
        /// </summary>
        public ICommand InputGameSetting => new RelayCommand(() =>
        {
            var d = new OpenFileDialog { Filter = "Excel|*.xlsx" };
            if (d.ShowDialog() == true)
            {
                ui.SendInputGameSetting(d.FileName);
            }
        });

        /// <summary>
        /// 导出到 Excel
        /// </summary>
        public ICommand OutPutGameSetting => new RelayCommand(() =>
        {
            var d = new SaveFileDialog { Filter = "Excel|*.xlsx", FileName = "GameSetting.xlsx" };
            if (d.ShowDialog() == true)
            {
                ui.SendOutPutGameSetting(d.FileName);
            }
        });
    }
}
