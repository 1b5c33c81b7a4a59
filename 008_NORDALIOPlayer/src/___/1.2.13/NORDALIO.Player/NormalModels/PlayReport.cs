using System;

namespace NormalModels
{
    public class PlayReport
    {
        public int Id { get; set; }
        public DateTime? CreatedTime { get; set; }
        
        public float UnitPrice { get; set; }
        public float Totle { get; set; }

        public string GameCode { get; set; }
        public string GameName { get; set; }

        public int ActualPeople { get; set; }
        public int PlayPeople { get; set; }
        public EPayType PayType { get; set; }
        public int CostCoin { get; set; }

        public int PlayTime { get; set; }



    }

}
