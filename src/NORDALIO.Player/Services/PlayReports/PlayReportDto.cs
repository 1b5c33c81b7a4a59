using System;

namespace NORDALIO.Player.Services.PlayReports
{
    /// <summary>
    /// 数据页的一条播放记录
    /// </summary>
    public class PlayReportDto
    {
        public DateTime? CreatedTime { get; set; }
        public float UnitPrice { get; set; }
        public float Totle { get; set; }
        public int ActualPeople { get; set; }
        public int PlayPeople { get; set; }
        public int PlayTime { get; set; }
        public string GameName { get; set; }
    }
}
