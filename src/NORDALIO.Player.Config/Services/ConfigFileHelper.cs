/*
 * Supplies a fixed configuration folder and makes sure app.json exists in it. InitConfigPath
 * creates the folder on first use and caches it in defaultDir. InitConfigFile works on a hardcoded
 * full path to app.json.
 */
using System.IO;
using System.Text;
using Volo.Abp.Modularity;
using NORDALIO.General.Share;

namespace NORDALIO.Player.Services
{
    public static class ConfigFileHelper
    {
        private static string defaultDir;
        public static string InitConfigPath()
        {
            // Only a call made while defaultDir is still empty checks for the folder and creates
            // it; every later call returns the cached path.
            if (string.IsNullOrEmpty(defaultDir))
            {
            var dir = @"D:\Config\NORDALIO\";
            if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                defaultDir = dir;
                return dir;
            }
            return defaultDir;
        }
        public static string InitConfigPath(string file)
        {
            return Path.Combine(InitConfigPath(), file);
        }

        internal static void InitConfigFile()
        {
            string confgiFilePath = @"D:\Config\NORDALIO\app.json";
            if (!File.Exists(confgiFilePath))
            {
                // A new file gets "{}" so that it parses as an empty JSON object; GetBytes writes
                // no byte-order mark.
                byte[] data = Encoding.UTF8.GetBytes("{}");

                using (FileStream fs = new FileStream(confgiFilePath, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(data);
                }
            }
            else
            {
                FileInfo f = new FileInfo(confgiFilePath);
                // An existing file has its read-only attribute cleared so that later writes to it
                // can go through.
                f.IsReadOnly = false;
            }
        }
    }
}
