// Stand-in for the maker's update server: a small HTTP server on 127.0.0.1 that gives the player
// (UpdateService, setting nordalio2:update:url) a version and files, from a folder:
//   <root>/<channel>/ver              -> GET /<channel>/ver
//   <root>/<channel>/files/...        -> GET /<channel>/files (list of {relativePath, md5}), GET /<channel>/files/<relativePath>
// Start: dotnet run --project stubs/UpdateServer -- <root> [port=8090]
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UpdateServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var root = args.Length > 0 ? args[0] : ".";
            var port = args.Length > 1 ? int.Parse(args[1]) : 8090;
            Start(root, port);
            Console.WriteLine($"update server on http://127.0.0.1:{port}/ serving {Path.GetFullPath(root)}");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string root, int port)
        {
            var http = new HttpListener();
            http.Prefixes.Add($"http://127.0.0.1:{port}/");
            http.Start();
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = http.GetContext(); } catch { return; }
                    try { Answer(root, ctx); } catch { ctx.Response.StatusCode = 500; }
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return http;
        }

        static void Answer(string root, HttpListenerContext ctx)
        {
            var parts = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath).Trim('/').Split('/', 3);
            var dir = Path.Combine(root, parts[0]);
            byte[] body = null;
            if (parts.Length == 2 && parts[1] == "ver" && File.Exists(Path.Combine(dir, "ver")))
            {
                body = File.ReadAllBytes(Path.Combine(dir, "ver"));
            }
            else if (parts.Length == 2 && parts[1] == "files" && Directory.Exists(Path.Combine(dir, "files")))
            {
                var files = Path.Combine(dir, "files");
                var list = Directory.GetFiles(files, "*", SearchOption.AllDirectories).Select(o => new
                {
                    relativePath = Path.GetRelativePath(files, o),
                    md5 = Convert.ToHexString(MD5.HashData(File.ReadAllBytes(o))).ToLower(),
                });
                body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(list));
            }
            else if (parts.Length == 3 && parts[1] == "files")
            {
                var file = Path.GetFullPath(Path.Combine(dir, "files", parts[2]));
                if (file.StartsWith(Path.GetFullPath(Path.Combine(dir, "files"))) && File.Exists(file))
                    body = File.ReadAllBytes(file);
            }
            if (body == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.OutputStream.Write(body);
        }
    }
}
