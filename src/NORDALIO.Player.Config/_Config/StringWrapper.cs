/*
 * Holds one editable string, so that list edits change an object that can be read back.
 */
namespace NORDALIO.Player._Config
{
    public class StringWrapper
    {
        public StringWrapper(string o)
        {
            Value = o;
        }

        public string Value { get; set; }
    }
}
