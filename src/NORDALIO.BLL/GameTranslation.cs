/*
 * Name and introduction for one game code in one language; ThisLanID is stored, while ThisLan is
 * not persisted.
 */
using NORDALIO.SQL.Sugar;

namespace NormalModels
{
    public class GameTranslation : EntityBase
    {
        public string GameCode { get; set; }
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string Name { get; set; }
        [SqlSugar.SugarColumn(IsNullable = true)]
        public string Introduce { get; set; }
        public int ThisLanID { get; set; }
        /// <summary>
        /// 语言包
        /// </summary>
        [SqlSugar.SugarColumn(IsIgnore = true)]
        public Language ThisLan { get; set; }
    }
}
