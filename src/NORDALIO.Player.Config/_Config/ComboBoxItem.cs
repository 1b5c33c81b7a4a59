/*
 * Name/value pairs for combo boxes. The plain form is fixed to EMachineType for NormalVM; the
 * generic form serves other enums, such as ECastType.
 */
using NORDALIO.Player.Services.EMuns;

namespace NORDALIO.Player._Config
{
    public class ComboBoxItem
    {
        public string name { get; set; }
        public EMachineType value { get; set; }
    }

    public class ComboBoxItem<T>
    {
        public string name { get; set; }
        public T value { get; set; }
    }
}
