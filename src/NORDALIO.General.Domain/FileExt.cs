using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NORDALIO.General.Domain;
public static class FileExt
{
    public static void WriteFile(this string path, params byte[] byteList)
    {
        // OpenOrCreate keeps old content, so SetLength cuts a longer existing file before writing.
        using var fileStream = new FileStream(path, FileMode.OpenOrCreate);
        fileStream.SetLength(byteList.Length);
        fileStream.Write(byteList, 0, byteList.Length);
    }

    public static string CombineCurrentDir(this string file)
    {
        file = file.TrimStart('\\');
        // Joins with a backslash, so this builds Windows-style paths.
        return Environment.CurrentDirectory + "\\" + file;
    }
    public static string CombineDir(this string file, string dir)
    {
        dir = dir.TrimEnd('\\');
        file = file.TrimStart('\\');
        return dir + "\\" + file;
    }

    public static void CreatDesktopShortcut(this string filepath, string args = "")
    {
        // The shortcut goes on the desktop under the file's name with .lnk; for example, app.exe
        // becomes Desktop\app.lnk.
        CreateShortcut(Path.ChangeExtension(Path.GetFileName(filepath).CombineDir(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)), ".lnk"), filepath, args);
    }
    /// <summary>
    /// 创建快捷方式
    /// </summary>
    /// <param name="lnkFilePath"></param>
    /// <param name="location"></param>
    public static void CreateShortcut(this string lnkFilePath, string location, string args = "")
    {
        // Uses the WScript.Shell COM object, so this works only on Windows; if the ProgID is not
        // registered, the null type makes CreateInstance throw.
        var shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell"));
        // 使用 WScript.Shell 的 CreateShortcut 方法
        dynamic dynamicShell = shell;
        dynamic link = dynamicShell.CreateShortcut(lnkFilePath);
        // 设置快捷方式的目标路径
        link.TargetPath = location;
        link.Arguments = args;
        // 设置工作目录
        link.WorkingDirectory = Path.GetDirectoryName(location);
        // 保存快捷方式
        link.Save();
    }

    public static string[] MovieExtNames = new[] { ".avi", ".avs", ".avis", ".webm", ".wmv", ".wmvs", ".asf", ".mpg", ".mpgs", ".mpeg", ".m1v", ".m2v", ".mp2", ".m2t", ".m2ts", ".mts", ".ts", ".vob", ".mp4", ".mp4s", ".m4v", ".3gp", ".svi", ".spp", ".mov", ".mxf", ".ssif", ".mkv", ".flv", ".s3d" };
    public static string[] GetFileEx(this string dir, params string[] exx)
    {
        // A directory that does not exist is created and an empty result is returned; creation
        // errors are ignored.
        if (!Directory.Exists(dir))
        {
            try
            {
                Directory.CreateDirectory(dir);
            }
            catch (Exception e)
            {

            }
            return new string[] { };
        }
        // Only top-level files are listed; extensions must include the dot and match
        // case-insensitively.
        var files = Directory.GetFiles(dir).Where(o =>
        {
            var tmp = Path.GetExtension(o);
            if (string.IsNullOrEmpty(tmp))
                return false;
            return exx.Any(ex => tmp.Equals(ex, StringComparison.OrdinalIgnoreCase));
        });
        return files.ToArray();
    }

    public static string[] GetMovieFiles(this string dir)
    {
        return dir.GetFileEx(MovieExtNames);
    }

    public static string[] GetExeFiles(this string dir)
    {
        return dir.GetFileEx(".exe");
    }

    public static string[] GetPicFiles(this string dir)
    {
        return dir.GetFileEx(".jpg", ".png", ".bmp", ".gif");
    }

    [Obsolete]
    public static void InitDir(this string file, string dir)
    {
        var f = file;
        // Walks up from the file, creating each parent until the path is no longer than dir, for
        // at most 100 levels.
        for (int i = 0; i < 100; i++)
        {
            var d = Path.GetDirectoryName(f);
            Directory.CreateDirectory(d);
            if (d.Length <= dir.Length) //相等
                break;
            f = d;
        }
    }

    public static bool IsFileInUse(this string fileName, FileMode fileMode = FileMode.OpenOrCreate, FileAccess fileAccess = FileAccess.ReadWrite, FileShare fileShare = FileShare.None)
    {
        // Any failure to open counts as in use, including a nonexistent folder or denied access.
        // With the default OpenOrCreate, an absent file is created.
        bool inUse = true;

        try
        {
            using (new FileStream(fileName, fileMode, fileAccess, fileShare)) inUse = false;
        }
        catch { }

        return inUse;
    }

    public static void SearchAllFiles(this IEnumerable<string> files, Action<string> proFile)
    {
        foreach (var file in files)
        {
            file.SearchAllFiles(proFile);
        }
    }

    public static void SearchAllFiles(this string path, Action<string> proFile)
    {
        if (File.Exists(path))
        {
            proFile?.Invoke(path);
        }
        else if (Directory.Exists(path))
        {
            // Depth-first, files before subdirectories; a null proFile still walks the whole tree.
            foreach (var item in Directory.GetFiles(path).Union(Directory.GetDirectories(path)))
            {
                item.SearchAllFiles(proFile);
            }
        }
    }
}
