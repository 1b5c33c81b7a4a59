/*
 * Sub-game record kept through SqlSugar. It describes how the game is launched and found: path,
 * process name, window name and class, start key and delays. It also holds the two play action
 * files, the hot key, the game's place in the play list and an optional price. U3d settings link
 * through a stored id, while the settings object itself is only held in memory.
 * GetCurrentGamePrice resolves the price to charge by falling back to a caller-supplied default.
 */
using System;
using NORDALIO.Enums;
using NORDALIO.SQL;
using NORDALIO.SQL.Sugar;

namespace NormalModels
{
    /// <summary>
    /// 子游戏模型
    /// </summary>
    public class Game : EntityBase<string>
    {
        public EGameStarType GameOpenWay { get; set; }

        public GameType GameType { get; set; }

        public EHeadType HeadType { get; set; }

      

        /// <summary>
        /// Window lookup fields may be empty in the table, so launch code must cope with null
        /// names.
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string GameWindowClassName { get; set; }

        [SqlSugar.SugarColumn(IsNullable = true)]
        public EWindowGameType GameWindowHandleType { get; set; }

        [SqlSugar.SugarColumn(IsNullable = true)]
        public string GameWindowName { get; set; }

        [SqlSugar.SugarColumn(IsNullable = true)]
        public string StartKey { get; set; }


        [SqlSugar.SugarColumn(IsNullable = true)]
        public string GamePath { get; set; }

        [SqlSugar.SugarColumn(IsNullable = true)]
        public string ProcessName { get; set; }

        [SqlSugar.SugarColumn(IsNullable = true)]
        public string PicPath { get; set; }

        [SqlSugar.SugarColumn(IsNullable = true)]
        public int CheckStartTime { get; set; }

        [SqlSugar.SugarColumn(IsNullable = true)]
        public EPlayActType PlayActType { get; set; }

        /// <summary>
        /// 金钱模式
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public float? Price { get; set; } = null;

        /// <summary>
        /// 记录倒数时，该游戏的开游限时
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public int GameOpenTime { get; set; } = 0;

        /// <summary>
        /// 是否在播放列表播放
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public bool IsUsed { get; set; } = true;

        /// <summary>
        /// 在播放列表中的位置标识
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public int Index { get; set; } = 0;

        /// <summary>
        /// 游戏延时打开时间(单位毫秒)
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public int ActingDelay { get; set; }

        /// <summary>
        /// 玩法指令动作集(第一轮)
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string ActionFile3Ax { get; set; }

        /// <summary>
        /// 玩法指令动作集(第二轮)
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string ActionFile6Ax { get; set; }

        /// <summary>
        /// 玩法触发的热键值
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string PlayKeyStr { get; set; }

        /// <summary>
        /// IsIgnore keeps this out of the table: it stays null after a plain load until code fills
        /// it from U3dGameSettingID.
        /// </summary>
        [SqlSugar.SugarColumn(IsIgnore = true)]
        public U3dGame U3dGameSetting { get; set; }

        /// <summary>
        /// Stored link to the U3d settings row; nothing here keeps it in step with U3dGameSetting.
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public Int32 U3dGameSettingID { get; set; }

        /// <summary>
        /// 启动时延时监测时间
        /// </summary>
        [SqlSugar.SugarColumn(IsNullable = true)]
        public int? GameHandleDelayTime { get; set; }

        /// <summary>
        /// 游戏特殊处理
        /// </summary>
        public EGameSpecialMode? GameSpecialHandle { get; set; }

        /// <summary>
        /// Only a set, positive Price wins. For example, Price 2.5 with default 1 gives 2.5, while
        /// Price null, 0 or -1 gives 1.
        /// </summary>
        public float GetCurrentGamePrice(float defaultPrice)
        {
            if (Price.HasValue && Price.Value>0)
            {
                return Price.Value;
            }
            else
            {
                // A zero or negative price counts as unset rather than as a free game.
                return defaultPrice;
            }
        }
    }
}
