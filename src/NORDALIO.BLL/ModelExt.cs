/*
 * Builds a Language from an int id, named after the matching LanguageType member.
 */
namespace NormalModels
{
    public static class ModelExt
    {
        /// <summary>
        /// An id outside 0 to 2 gets its number as ShowName, since enum ToString falls back to the
        /// numeric value.
        /// </summary>
        public static Language CreatNewLanguage(this int id)
        {
            return new Language()
            {
                Id = id,                
                ShowName = ((LanguageType)id).ToString()
            };
        }
    }
}
