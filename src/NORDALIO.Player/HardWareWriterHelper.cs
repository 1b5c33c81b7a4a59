/*
 * Extension overloads that write bytes from offset zero: the first count bytes, or the whole
 * array.
 */
using NORDALIO.Player.Services.HW;

public static class HardWareWriterHelper
{
    public static void Write(this IHardWareWriter hw, byte[] bytes, int count)
    {
        hw.Write(bytes, 0, count);
    }
    public static void Write(this IHardWareWriter hw, params byte[] bytes)
    {
        hw.Write(bytes, 0, bytes.Length);
    }
}
