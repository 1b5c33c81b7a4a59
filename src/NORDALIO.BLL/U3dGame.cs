/*
 * Window, process and screen text settings for a U3d game, all nullable. GameId is the stored link
 * to a game, while OwnerGame is not persisted.
 */
using NORDALIO.SQL.Sugar;

namespace NormalModels
{
    /// <summary>
    /// U3d游戏设置
    /// </summary>
    public class U3dGame : EntityBase
    {
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string WindowName { get; set; }
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string WindowClassName { get; set; }
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string ScreenStr { get; set; }
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string ProcessName { get; set; }

        /// <summary>
        /// Game links the other way through U3dGameSettingID, so the two sides are kept separately.
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string GameId { get; set; }

        /// <summary>
        /// 该设置属于那个游戏
        /// </summary>
        [SqlSugar.SugarColumn(IsIgnore = true)]
        public Game OwnerGame { get; set; }
    }
}
