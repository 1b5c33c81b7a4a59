using System;
using System.Collections.Generic;
using System.Linq;
using Volo.Abp.ObjectMapping;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.Utils;
using static NORDALIO.Player.UI.Tools.Setting_DataVM;

namespace NORDALIO.Player.Services.PlayReports
{
    /// <summary>
    /// 设置 - 数据页: 播放记录的查找 (名称, 开始/结束日期) 和分页 (UIRPC_Server.Data*) → UIRPC_Client.SetReportData*.
    /// 进入设置页时显示第一页
    /// </summary>
    public class ReportUIHanlder
    {
        private readonly UIRPC_Server ui;
        private readonly UIRPC_Client uiClient;
        private readonly DBHelper db;
        private readonly IObjectMapper mapper;
        const int PAGE_COUNT = 10;

        public ReportUIHanlder(UIRPC_Server ui, UIRPC_Client uiClient, DBHelper db, IObjectMapper mapper)
        {
            this.ui = ui;
            this.uiClient = uiClient;
            this.db = db;
            this.mapper = mapper;
        }

        internal void Init()
        {
            ui.ClickTool += (s, e) =>
            {
                Page = 0;
                ShowData();
            };
            ui.DataSearch += (s, e) =>
            {
                Search = e.Search?.Trim();
                Begin = DateTime.TryParse(e.Begin, out var b) ? b.Date : null;
                End = DateTime.TryParse(e.End, out var t) ? t.Date : null;
                Page = 0;
                ShowData();
            };
            ui.DataFirstPage += (s, e) =>
            {
                Page = 0;
                ShowData();
            };
            ui.DataLastPage += (s, e) =>
            {
                Page = MaxPage - 1;
                ShowData();
            };
            ui.DataNextPage += (s, e) =>
            {
                Page = Math.Min(MaxPage - 1, Page + 1);
                ShowData();
            };
            ui.DataPrevPage += (s, e) =>
            {
                Page = Math.Max(0, Page - 1);
                ShowData();
            };
        }

        public int Page { get; set; }
        public int MaxCount { get; private set; }
        public int MaxPage { get; private set; }
        public string Search { get; set; }
        public DateTime? Begin { get; set; }
        public DateTime? End { get; set; }

        private void ShowData()
        {
            var dtos = GetData();
            this.MaxCount = dtos.Count;
            this.MaxPage = (int)Math.Ceiling(MaxCount / (double)PAGE_COUNT);
            Page = Math.Min(Page, MaxPage - 1);
            Page = Math.Max(0, Page);
            var page = dtos.Skip(Page * PAGE_COUNT).Take(PAGE_COUNT).ToList();
            uiClient.SetReportDataConfig(Search ?? "", Begin, End);
            uiClient.SetReportDataMax(MaxCount, MaxPage, Page);
            uiClient.SetReportData(page.ConvertAll(o => mapper.Map<PlayReportDto, ReportDTO_VM>(o)));
        }

        /// <summary>
        /// 新的在前; 名称按当前语言
        /// </summary>
        private List<PlayReportDto> GetData()
        {
            var lans = db.GetGameNames(db.GetVal<int>(MainData.语言));
            var reports = db.GetReports() ?? new List<NormalModels.PlayReport>();
            var datas = reports.Where(o => (!Begin.HasValue || o.CreatedTime >= Begin) && (!End.HasValue || o.CreatedTime < End.Value.AddDays(1)))
                .OrderByDescending(o => o.CreatedTime).Select(o =>
                {
                    var dto = mapper.Map<NormalModels.PlayReport, PlayReportDto>(o);
                    dto.GameName = GameUtil.GetName(o.GameCode, lans);
                    return dto;
                });
            if (!string.IsNullOrEmpty(Search))
            {
                datas = datas.Where(o => o.GameName?.Contains(Search, StringComparison.OrdinalIgnoreCase) == true);
            }
            return datas.ToList();
        }
    }
}
