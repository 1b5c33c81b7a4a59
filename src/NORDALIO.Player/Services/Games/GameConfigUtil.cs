/*
 * Keeps per-game extra data (star count, time in seconds, tip strings) in a static dictionary
 * keyed by game id. The dictionary is loaded once from Config/GameInfo.json under the current
 * directory, when the class is first used. Getters return the stored entry, or first insert a
 * default entry in memory only. Setters and Input change the dictionary and then rewrite the whole
 * file through WriteFile, which uses the same path as the loader, so the file is what carries the
 * data between runs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace NORDALIO.Player.Services.Games
{
    /// <summary>
    /// 游戏配置信息，存储游戏其他信息
    /// </summary>
    internal class GameConfigUtil
    {
        static Random r = new Random();

        /// <summary>
        /// Not null once the static constructor has run; every method reads and writes it directly.
        /// </summary>
        static Dictionary<string, GameExtInfo> val = null;
        static GameConfigUtil()
        {
            string s = "";
            // OpenOrCreate on the read side creates an empty file on first run, so a missing file
            // is not an error.
            Directory.CreateDirectory(Path.Combine(Environment.CurrentDirectory, "Config"));
            using (FileStream fileStream = File.Open(Path.Combine(Environment.CurrentDirectory, "Config", "GameInfo.json"), FileMode.OpenOrCreate, FileAccess.Read))
            {
                byte[] bs = new byte[fileStream.Length];
                fileStream.Read(bs);
                s = System.Text.Encoding.UTF8.GetString(bs);
            }
            // A parse exception is swallowed and a null result is replaced below, so bad file
            // content starts the table empty instead of stopping the class from loading.
            try
            {
                val = JsonConvert.DeserializeObject<Dictionary<string, GameExtInfo>>(s);
            }
            catch
            {
            }
            if (val == null)
            {
                val = new Dictionary<string, GameExtInfo>();
            }
        }
        /// <summary>
        /// 星数
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static int GetStars(string id)
        {
            if (val.TryGetValue(id, out var gameExtInfo))
            {
                return gameExtInfo.Stars;
            }
            // Init adds Stars 1, Time 0 and null Tips without calling WriteFile, so the default
            // stays unsaved until a setter or Input writes.
            Init(id);
            return val[id].Stars;
        }
        /// <summary>
        /// 时间
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static int GetTime(string id)
        {
            if (val.TryGetValue(id, out var gameExtInfo))
            {
                return gameExtInfo.Time;
            }
            Init(id);
            return val[id].Time;
        }
        internal static string GetTimeStr(string id)
        {
            int time = GetTime(id);
            // Seconds to mm:ss: 125 gives 2 and 5, shown as "02:05"; 6000 seconds or more gives
            // three-digit minutes, e.g. "100:00".
            int min = time / 60;
            int sec = time % 60;
            return $"{min:00}:{sec:00}";
        }
        /// <summary>
        /// 技巧提示
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal static IEnumerable<string> GetTips(string id)
        {
            if (val.TryGetValue(id, out var gameExtInfo))
            {
                return gameExtInfo.Tips;
            }
            Init(id);
            return val[id].Tips;
        }
        /// <summary>
        /// 写入对照表
        /// </summary>
        /// <param name="s"></param>
        internal static void Input(Dictionary<string, GameExtInfo> s)
        {
            // Each body locks val, so entries are merged one at a time. An incoming entry with
            // null Tips takes the stored Tips. Stars and Time always come from the incoming entry,
            // which replaces the stored object.
            Parallel.ForEach(s, (o) =>
            {
                lock (val)
                {
                    if (val.TryGetValue(o.Key, out var v) && v.Tips != null)
                    {
                        if (o.Value.Tips == null)
                        {
                            o.Value.Tips = v.Tips;
                        }
                    }
                    val[o.Key] = o.Value;
                }
            });
            // One file write after all merges, not one per entry.
            WriteFile();
        }

        internal static void SetStars(string gameCode, int value)
        {
            if (val.TryGetValue(gameCode, out var gameExtInfo))
            {
                // An unchanged value returns early without touching the file.
                if (gameExtInfo.Stars == value)
                {
                    return;
                }
                val[gameCode].Stars = value;
                WriteFile();
            }
            else
            {
                Init(gameCode);
                val[gameCode].Stars = value;
                WriteFile();
            }
        }

        internal static void SetTime(string gameCode, int value)
        {
            if (val.TryGetValue(gameCode, out var gameExtInfo))
            {
                if (gameExtInfo.Time == value)
                {
                    return;
                }
                val[gameCode].Time = value;
                WriteFile();
            }
            else
            {
                Init(gameCode);
                val[gameCode].Time = value;
                WriteFile();
            }
        }
        private static void Init(string id)
        {
            val[id] = new GameExtInfo()
            {
                Stars = 1,
                Time = 0
            };
        }
        private static void WriteFile()
        {
            // The whole dictionary is serialized each time, so every write replaces the file
            // content in full.
            string str = JsonConvert.SerializeObject(val,Formatting.Indented);
            var bs = Encoding.UTF8.GetBytes(str);
            using (FileStream fileStream = File.Open(Path.Combine(Environment.CurrentDirectory, "Config", "GameInfo.json"), FileMode.OpenOrCreate, FileAccess.Write))
            {
                // OpenOrCreate does not truncate; setting the length to the new size drops
                // leftover bytes when the new JSON is shorter than the old file.
                fileStream.SetLength(bs.Length);
                fileStream.Position = 0;
                fileStream.Write(bs);
            }
        }
    }
}
