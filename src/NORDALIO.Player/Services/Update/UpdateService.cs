using System.Security.Cryptography;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace NORDALIO.Player.Services.Update
{
    /// <summary>
    /// 更新通道
    /// </summary>
    public enum EVerState
    {
        Beta,
    }

    /// <summary>
    /// 更新程序经 UDP 10002/10003 调用的接口
    /// </summary>
    public interface IRPC_Update
    {
        string VerStr { get; }
        void Init(EVerState state);
        bool SetUpdateExe();
        string GetVer();
        void Update();
    }

    /// <summary>
    /// 版本检查与更新: 更新服务器 (nordalio2:update:url) 给出 {通道}/ver, {通道}/files (FileItem 列表), {通道}/files/{relativePath}
    /// </summary>
    public class UpdateService : IRPC_Update
    {
        private readonly IConfiguration config;
        private readonly ILogger<UpdateService> log;
        private readonly object locker = new object();
        private EVerState state;

        public UpdateService(IConfiguration config, ILogger<UpdateService> log)
        {
            this.config = config;
            this.log = log;
        }

        public string VerStr { get; private set; }

        private string Url => $"{config["nordalio2:update:url"]?.TrimEnd('/')}/{state}";

        public void Init(EVerState state)
        {
            this.state = state;
            VerHelper.Dir = config["nordalio2:update:dir"] ?? VerHelper.Dir;
        }

        /// <summary>
        /// 更新程序 (nordalio2:update:exe) 是否就位
        /// </summary>
        public bool SetUpdateExe()
        {
            return File.Exists(Path.Combine(VerHelper.Dir, config["nordalio2:update:exe"] ?? "Updater.exe"));
        }

        public string GetVer()
        {
            if (string.IsNullOrEmpty(config["nordalio2:update:url"]))
            {
                return VerStr;
            }
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            VerStr = http.GetStringAsync($"{Url}/ver").Result.Trim();
            return VerStr;
        }

        public void Update()
        {
            lock (locker)
            {
                try
                {
                    var ver = GetVer();
                    using var http = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };
                    var files = JsonConvert.DeserializeObject<List<FileItem>>(http.GetStringAsync($"{Url}/files").Result)
                        .Where(o =>
                        {
                            o.diskPath = Path.Combine(VerHelper.Dir, o.relativePath);
                            return !File.Exists(o.diskPath) || Md5(File.ReadAllBytes(o.diskPath)) != o.md5;
                        }).ToList();
                    foreach (var item in files)
                    {
                        var bs = http.GetByteArrayAsync($"{Url}/files/{item.relativePath.Replace('\\', '/')}").Result;
                        if (Md5(bs) != item.md5)
                        {
                            throw new Exception($"md5 erro {item.relativePath}");
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(item.diskPath));
                        File.WriteAllBytes(item.diskPath, bs);
                        log.LogInformation($"Update {item.relativePath} {files.IndexOf(item) + 1}/{files.Count}");
                    }
                    File.AppendAllText(VerHelper.LogPath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {ver}{Environment.NewLine}");
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Update");
                }
            }
        }

        private static string Md5(byte[] bs) => Convert.ToHexString(MD5.HashData(bs)).ToLower();
    }
}
