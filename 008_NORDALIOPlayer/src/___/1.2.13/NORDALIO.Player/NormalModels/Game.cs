namespace NormalModels
{
    public class Game
    {
        public int ActingDelay { get; set; }

        public string ActionFile3Ax { get; set; }

        public string ActionFile6Ax { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsUsed { get; set; } = true;

        public int CheckStartTime { get; set; }
        public int? GameHandleDelayTime { get; set; }
        public int GameOpenTime { get; set; }
        public EGameStarType GameOpenWay { get; set; }

        public string GamePath { get; set; }
        public EGameSpecialMode? GameSpecialHandle { get; set; }
        public GameType GameType { get; set; }
        public string GameWindowClassName { get; set; }
        public EWindowGameType GameWindowHandleType { get; set; }
        public string GameWindowName { get; set; }
        public EHeadType HeadType { get; set; }
        public virtual string Id { get; set; }
        public int Index { get; set; }
        public string PicPath { get; set; }
        public EPlayActType PlayActType { get; set; }
        public string PlayKeyStr { get; set; }
        public float? Price { get; set; }

        public string ProcessName { get; set; }
        public string StartKey { get; set; }

        public float GetCurrentGamePrice(float defaultPrice)
        {
            if (Price.HasValue)
            {
                if (Price.Value > 0)
                {
                    return Price.Value;
                }
            }
            return defaultPrice;
        }
    }

}
