namespace NORDALIO.Player.Services
{
    /// <summary>
    /// 本地版本: 更新日志 (update.log) 最后一行记的版本
    /// </summary>
    public static class VerHelper
    {
        internal static string Dir = AppContext.BaseDirectory;

        internal static string LogPath => Path.Combine(Dir, "update.log");

        public static string GetUpdateLogVer()
        {
            if (!File.Exists(LogPath))
            {
                return null;
            }
            return File.ReadAllLines(LogPath).LastOrDefault(o => o.Trim() != "")?.Split(' ').Last();
        }
    }

    /// <summary>
    /// 版本号 "a.b.c" → 可比较的整数
    /// </summary>
    public class VerName
    {
        public VerName(string ver)
        {
            VerInt = ver.Split('.').Concat(new[] { "0", "0" }).Take(3).Select(int.Parse).Aggregate(0, (s, o) => s * 1000 + o);
        }

        public int VerInt { get; }
    }
}
