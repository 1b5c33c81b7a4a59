/*
 * Language rows keyed by int, with a display name and two unpersisted translation lists;
 * LanguageType names the languages by id.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace NormalModels
{
    //语言 
    public class Language : NORDALIO.SQL.IEntity<int>
    {
        [SqlSugar.SugarColumn(IsPrimaryKey = true, IsNullable = true)]
        [DisplayName("主键")]
        public int Id { get; set; }

        public string ShowName { get; set; }
        /// <summary>
        /// 游戏翻译包
        /// </summary>
        [SqlSugar.SugarColumn(IsIgnore = true)]
        public List<GameTranslation> GameTranslations { get; set; }
        /// <summary>
        /// 选项名称翻译包
        /// </summary>
        [SqlSugar.SugarColumn(IsIgnore = true)]
        public List<NameTranslation> NameTranslations { get; set; }
    }

    /// <summary>
    /// 语言种类
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// Order matters: ModelExt casts a Language id to this enum, so 0 is 中文, 1 English and 2
        /// French.
        /// </summary>
        中文,
        English,
        French
    }

}
