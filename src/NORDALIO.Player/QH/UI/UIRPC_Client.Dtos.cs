using System.Collections.Generic;

namespace NORDALIO.Player.QH.UI
{
    public partial class UIRPC_Client
    {
        public class GameLoadDto
        {
            /// <summary>
            /// 收藏
            /// </summary>
            public bool Favorite { get; set; }
            /// <summary>
            /// E017
            /// </summary>
            public string GameCode { get; set; }
            /// <summary>
            /// E情冒险.jpg
            /// </summary>
            public string Img { get; set; }
            /// <summary>
            /// EE情冒险游戏简介
            /// </summary>
            public string Info { get; set; }
            /// <summary>
            /// 强尼大冒险
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// F0
            /// </summary>
            public IEnumerable<string> Tips { get; set; }
            /// <summary>
            /// 射击
            /// </summary>
            public string Types { get; set; }
            /// <summary>
            /// 20
            /// </summary>
            public int Recommend { get; set; }
            /// <summary>
            /// 10分钟到20分钟
            /// </summary>
            public string GameTime { get; set; }
            /// <summary>
            /// 5
            /// </summary>
            public int Star { get; set; }

            public string PriceStr { get; set; }
            /// <summary>
            /// 半价
            /// </summary>
            public decimal Price { get; set; }
            public int Duration { get; set; }
            public int Index { get; set; }
            public decimal GamePrice { get; set; }
        }
        public class PayInfoDto
        {
            /// <summary>
            /// 【战争机器：2】飞行气垫船游戏
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// 4.00
            /// </summary>
            public decimal Price { get; set; }
            /// <summary>
            /// 10
            /// </summary>
            public int PlayPeople { get; set; }
            /// <summary>
            /// 10
            /// </summary>
            public int TotalCoin { get; set; }
            /// <summary>
            /// 26.16
            /// </summary>
            public decimal Total { get; set; }
            /// <summary>
            /// True
            /// </summary>
            public bool HasCash { get; set; }
            /// <summary>
            /// True
            /// </summary>
            public bool HasCard { get; set; }
            /// <summary>
            /// True
            /// </summary>
            public bool HasCoin { get; set; }
            public bool HasQR { get; set; }
        }
    }
}
