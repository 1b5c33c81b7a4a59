// Stands in for a set of "1297" Ethernet servo/IO boards on one network: answers AlvaLix's UDP discovery
// ({"url":"system/queryDevice"}, port 10011) with one reply per board, and its rename ({"url":"system/deviceName"}).
// Each board (Board.cs) listens on its own loopback address (127.0.0.x), so several boards share this machine.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace ServoBoards
{
    public sealed class BoardHost : IDisposable
    {
        /// <summary>The boards' SFTP login, as AlvaLix's MotionController names it.</summary>
        public const string SftpUser = "root", SftpPassword = "<sftp-password>";
        public List<Board> Boards { get; } = new();
        readonly UdpClient udp;

        public BoardHost(string discoveryIp, string root, params (string Ip, string Name)[] boards)
        {
            try
            {
                foreach (var (ip, name) in boards)
                    Boards.Add(new Board(ip, name, Path.Combine(root, name), SftpUser, SftpPassword));
                udp = new UdpClient(new IPEndPoint(IPAddress.Parse(discoveryIp), 10011));
            }
            catch
            {
                Dispose();
                throw;
            }
            new Thread(Discovery) { IsBackground = true }.Start();
            Board.Log($"discovery on {discoveryIp}:10011 for {string.Join(", ", Boards.Select(b => b.Name + "@" + b.Ip))}");
        }

        public Board this[string name] => Boards.First(b => b.Name == name);

        void Discovery()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var query = JsonDocument.Parse(udp.Receive(ref from)).RootElement;
                    var url = query.GetProperty("url").GetString();
                    if (url == "system/queryDevice")
                    {
                        foreach (var b in Boards)
                            Send(new { url, code = 0, data = new { ip = b.Ip, name = b.Name, id = b.Id } }, from);
                    }
                    else if (url == "system/deviceName")
                    {
                        var data = query.GetProperty("data");
                        var board = Boards.FirstOrDefault(b => b.Id == data.GetProperty("id").GetString());
                        if (board != null)
                        {
                            Board.Log($"[{board.Name}] renamed to {data.GetProperty("name").GetString()}");
                            board.Name = data.GetProperty("name").GetString();
                        }
                        Send(new { url, result = board != null ? "success" : "fail" }, from);
                    }
                }
            }
            catch (Exception) { }
        }

        void Send(object reply, IPEndPoint to)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
            udp.Send(bytes, bytes.Length, to);
        }

        public void Dispose()
        {
            udp?.Close();
            Boards.ForEach(b => b.Dispose());
        }
    }
}
