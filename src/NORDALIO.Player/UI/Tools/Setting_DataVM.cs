using System.Collections.Generic;
using NORDALIO.UI.QH;
#if WINDOWS
using NORDALIO.Player.QH.UI;
#endif

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 数据页 (播放记录)
    /// </summary>
    public class Setting_DataVM : VMBase
    {
#if WINDOWS
        // 翻页与搜索 (UIRPC_Server 只在 WPF 目标里)
        private readonly UIRPC_Server ui;

        public Setting_DataVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public System.Windows.Input.ICommand DataFirstPage => new RelayCommand(() => ui.SendDataFirstPage());
        public System.Windows.Input.ICommand DataLastPage => new RelayCommand(() => ui.SendDataLastPage());
        public System.Windows.Input.ICommand DataNextPage => new RelayCommand(() => ui.SendDataNextPage());
        public System.Windows.Input.ICommand DataPrevPage => new RelayCommand(() => ui.SendDataPrevPage());
        public System.Windows.Input.ICommand DataSearch => new RelayCommand(() => ui.SendDataSearch(b_search, b_begin, b_end));
#endif
        public List<ReportDTO_VM> b_data { get; set; }
        public string b_search { get; set; }
        public string b_begin { get; set; }
        public string b_end { get; set; }
        public int b_page { get; set; }
        public int b_Count { get; set; }
        public int b_MaxPage { get; set; }
        public ReportConclusionDto b_Conclusion { get; set; }

        public class ReportDTO_VM
        {
            public string Name { get; set; }
            public string Price { get; set; }
            public string Duration { get; set; }
            public string Time { get; set; }
            public string Total { get; set; }
            public int People { get; set; }
        }

        public class ReportConclusionDto
        {
        }
    }
}
