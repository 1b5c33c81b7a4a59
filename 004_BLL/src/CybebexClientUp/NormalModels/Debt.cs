using System;
using System.ComponentModel;

namespace NormalModels
{
    public class Debt : NORDALIO.SQL.IEntity<int>
    {
        [SqlSugar.SugarColumn(IsPrimaryKey = true, IsNullable = true)]
        [DisplayName("主键")]
        public int Id { get; set; }

        public bool IsOver { get; set; }

        public DateTime OverTime { get; set; }

        public DateTime TickTime { get; set; }

        public DateTime OpTime { get; set; }

        public int OpenTimes { get; set; } = 3;

        public string OrderNumber { get; set; }

        public string Customer { get; set; }

        public string Pw { get; set; }

        public string Phone { get; set; }

        public string Name { get; set; }
    }
}
