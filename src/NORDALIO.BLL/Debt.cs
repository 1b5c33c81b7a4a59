/*
 * Debt record with an integer key, kept through SqlSugar: it holds whether the debt is finished
 * and when, a scan time and an open time, an open count that each new instance starts at 3, and
 * order, customer and contact strings.
 */
using System;
using System.ComponentModel;

namespace NormalModels
{
    //债务流水，过证会生成一个时间，开了设备看时间
    public class Debt : NORDALIO.SQL.IEntity<int>
    {
        /// <summary>
        /// Primary key column, which SqlSugar is also told may be null.
        /// </summary>
        [SqlSugar.SugarColumn(IsPrimaryKey = true, IsNullable = true)]
        [DisplayName("主键")]
        public int Id { get; set; }

        /// <summary>
        /// 是否已经结束
        /// </summary>
        public bool IsOver { get; set; }

        /// <summary>
        /// 结束的时间
        /// </summary>
        public DateTime OverTime { get; set; }

        /// <summary>
        /// 先扫了这个时间
        /// </summary>
        public DateTime TickTime { get; set; }

        /// <summary>
        /// 开了的时间
        /// </summary>
        public DateTime OpTime { get; set; }

        /// <summary>
        /// 开的次数
        /// </summary>
        public int OpenTimes { get; set; } = 3;

        public string OrderNumber { get; set; }

        public string Customer { get; set; }

        public string Pw { get; set; }

        public string Phone { get; set; }

        public string Name { get; set; }
    }
}
