using NormalModels;
using System.Text.RegularExpressions;
using NORDALIO.General.Domain;

namespace NORDALIO.Player.Services.Games;

public static class VRHelper
{
    static Regex SearchPicRegex = new Regex("[A-Za-z]+");
    public static int Check5DName(string o)
    {
        var str = Path.GetFileNameWithoutExtension(o);
        int id = -1;
        if (str.Length < 3)
        {
            return id;
        }
        // Only the first three characters count: "012_abc.png" gives 12, and "ab1.png" gives -1.
        str = str[0..3];
        if (!int.TryParse(str, out id))
        {
            return -1;
        }
        return id;
    }

    public static string? SearchPic(this Game d, string folder, string defaultFile = "", bool trace = false)
    {
        // Matches any extension for the exact id and returns the first file found, or defaultFile
        // when none exists.
        var items = Directory.GetFiles(folder, d.Id + ".*");
        if (items.Any() == false)
        {
            return defaultFile;
        }
        return items.First();
    }
    public static string SearchPic(this Game d)
    {
        if (d.GameType == GameType.VR5D) //VR5D游戏
        {
            var filePath = SearchPic(d.Id!);
            if (string.IsNullOrWhiteSpace(filePath) == false)
            {
                return filePath;
            }
            filePath = SearchPic(d.Id!, Path.Combine(Environment.CurrentDirectory, "Picture"));
            if (string.IsNullOrWhiteSpace(filePath) == false)
            {
                return filePath;
            }
        }
        var basePah = Environment.CurrentDirectory + "\\Picture\\";
        if (!Directory.Exists(basePah))
        {
            Directory.CreateDirectory(basePah);
        }
        // The returned path is built without checking that the file exists.
        return basePah + d.Id + ".jpg";
    }
    public static string? SearchPic(string id)
    {
        return SearchPic(id, @"d:\movie power\photo");
    }
    public static string? SearchPic(string id, string path)
    {
        // A non-numeric id gives an empty string, which the VR5D branch treats as not found.
        if (int.TryParse(id, out int index) == false)
        {
            return string.Empty;
        }
        // The comparison is numeric, so id "7" matches a file named "007clip.jpg".
        return path.GetPicFiles().FirstOrDefault(o => Check5DName(o) == index);
    }
    /// <summary>
    /// 日志中文: \uXXXX 转义还原为汉字
    /// </summary>
    public static string ZHStr(string s)
    {
        return Regex.Replace(s, @"\\u([0-9a-fA-F]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
    }
}
