namespace NORDALIO.Player.Services.Games
{
    /// <summary>
    /// 游戏其他信息
    /// </summary>
    public class GameExtInfo
    {
        /// <summary>
        /// 星数
        /// </summary>
        public int Stars { get; set; }
        /// <summary>
        /// 游戏时间
        /// </summary>
        public int Time { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null until assigned.
        /// </summary>
        public string[] Tips { get; set; }
    }

}
