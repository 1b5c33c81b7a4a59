using System;
using NORDALIO.Enums;
using NORDALIO.SQL;
using NORDALIO.SQL.Sugar;

namespace NormalModels
{
    /// <summary>
    /// 游戏统计表
    /// </summary>
    public class PlayReport: EntityBase
    {
        /// <summary>
        /// 投币时间
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public DateTime? CreatedTime { get; set; }
        /// <summary>
        /// 单价
        /// </summary>
        public float UnitPrice { get; set; }
        /// <summary>
        /// 总计
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public float Totle { get; set; }
        /// <summary>
        /// 游戏编码
        /// </summary>
        public String GameCode { get; set; }
        /// <summary>
        /// 实际游戏人数
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public Int32 ActualPeople { get; set; }
        /// <summary>
        /// 投币时游戏人数
        /// </summary>
        public int PlayPeople { get; set; }
        /// <summary>
        /// 投币方式
        /// </summary>
        public EPayType PayType { get; set; }
        /// <summary>
        /// 消耗硬币数
        /// </summary>
        public int CostCoin { get; set; }
        /// <summary>
        /// 总游戏时间 单位秒
        /// </summary>
        public Int32 PlayTime { get; set; }
        /// <summary>
        /// 游戏名称（不包含编码）
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string GameName { get; set; }
    }
}
