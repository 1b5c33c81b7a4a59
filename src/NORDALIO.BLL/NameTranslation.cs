using System;
using NORDALIO.SQL.Sugar;

namespace NormalModels
{
    /// <summary>
    /// Translates the term Name into the language given by ThisLanID. ThisLan is ignored by the
    /// mapping and must be set separately.
    /// </summary>
    public class NameTranslation : EntityBase
    {
        /// <summary>
        /// 语言包
        /// </summary>
        public Int32 ThisLanID { get; set; }

        /// <summary>
        /// 语言包
        /// </summary>
        [SqlSugar.SugarColumn(IsIgnore = true)]
        public Language ThisLan { get; set; }

        /// <summary>
        /// 词条
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 翻译
        /// </summary>
        public string Translation { get; set; }
    }
}
