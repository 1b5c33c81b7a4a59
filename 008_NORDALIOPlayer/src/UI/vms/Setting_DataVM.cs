using System.Collections.Generic;
using NORDALIO.UI.QH;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 数据页 (播放记录)
    /// </summary>
    public class Setting_DataVM : VMBase
    {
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
