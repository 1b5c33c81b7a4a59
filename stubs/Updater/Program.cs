// Stand-in for the updater program: it calls the player's IRPC_Update (served by UpdateWorker) over the
// UDP link on loopback (player 10002 <-> updater 10003), in the player's RPC JSON form
// {name, args, index, ask, invoke} and waits for the answer {index, ask:false, success, result, msg}.
// Start: dotnet run --project stubs/Updater -- ver      (asks the server version: GetVer)
//        dotnet run --project stubs/Updater -- update   (starts the update: Update)
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Updater
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var name = (args.Length > 0 ? args[0] : "ver") == "update" ? "Update" : "GetVer";
            try
            {
                Console.WriteLine($"{name}: {Call(name, 10003, 10002, 120000)}");
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{name}: {ex.Message}");
                return 1;
            }
        }

        /// <summary>Calls one IRPC_Update method of the player and returns its JSON result.</summary>
        public static string Call(string name, int local, int remote, int timeoutMs)
        {
            using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, local));
            var index = Environment.TickCount & 0xFFFF;
            var req = JsonSerializer.Serialize(new { name, args = Array.Empty<object>(), index, ask = true, invoke = "同步等待" });
            var bs = Encoding.UTF8.GetBytes(req);
            udp.Send(bs, bs.Length, new IPEndPoint(IPAddress.Loopback, remote));
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                var wait = udp.ReceiveAsync();
                if (!wait.Wait(end - DateTime.Now))
                    break;
                var ans = JsonNode.Parse(Encoding.UTF8.GetString(wait.Result.Buffer));
                if ((int)ans["index"] != index || (bool)ans["ask"])
                    continue;
                if (!(bool)ans["success"])
                    throw new Exception((string)ans["msg"]);
                return (string)ans["result"];
            }
            throw new TimeoutException("no answer from the player");
        }
    }
}
