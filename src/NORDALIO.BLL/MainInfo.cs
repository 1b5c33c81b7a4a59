/*
 * Named setting row whose value column may be null.
 */
using System;
using NORDALIO.SQL.Sugar;

namespace NormalModels
{
    public class MainInfo : EntityBase
    {
        public String Name { get; set; }
        [SqlSugar.SugarColumn(IsNullable =true)]
        public String Val { get; set; }
    }
}
