namespace NORDALIO.Player
{
    /// <summary>
    /// 命令行开关 (Test): 参数与名称完全相同才算 (OutTrans 不会被 OutTrans1 命中)
    /// </summary>
    internal static class ArgHelper
    {
        public static bool CheckArg(string name)
        {
            return Environment.GetCommandLineArgs().Skip(1).Contains(name);
        }

        /// <summary>
        /// 名称之后的一个参数是数值: dellan 2
        /// </summary>
        public static bool CheckArg(string name, out int value)
        {
            var args = Environment.GetCommandLineArgs();
            var i = Array.IndexOf(args, name, 1);
            value = 0;
            return i > 0 && i + 1 < args.Length && int.TryParse(args[i + 1], out value);
        }
    }
}
