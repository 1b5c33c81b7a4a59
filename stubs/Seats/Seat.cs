// Stands in for one seat machine (M16n), a separate program on the LAN: it searches for the host (UDP Hostsearch to the
// multicast group, or any address given), links over TCP when the host answers Theconnection, and answers a film's
// prepare / play / stop the way a seat does: Playafilm → ready, Synchronousplayback → progress every tick, then end;
// Stopplaying (or Stopsignal true) stops. When the link drops it searches again.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NORDALIO.Stubs.Seats
{
    public enum SeatState { Idle, Ready, Playing, Ended, Stopped }

    public class Seat : IDisposable
    {
        readonly UdpClient udp;
        readonly IPEndPoint search;
        readonly CancellationTokenSource life = new();
        readonly object sendLock = new();
        volatile TcpClient tcp;
        CancellationTokenSource play;

        public Seat(string name, IPAddress local, IPEndPoint search)
        {
            Name = name;
            Local = local;
            this.search = search;
            udp = new UdpClient(new IPEndPoint(local, 0));
            if (!local.Equals(IPAddress.Any))
                udp.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, local.GetAddressBytes());
        }

        public string Name { get; }
        public IPAddress Local { get; }
        public TimeSpan SearchEvery { get; set; } = TimeSpan.FromSeconds(1);
        public TimeSpan Tick { get; set; } = TimeSpan.FromSeconds(1);
        /// <summary>Length of a film when the host sends play time 0.</summary>
        public TimeSpan FilmLength { get; set; } = TimeSpan.FromSeconds(10);
        public bool Linked => tcp != null;
        public SeatState State { get; private set; }
        public string Film { get; private set; }
        public double PlayTime { get; private set; }
        public int LanguageId { get; private set; }
        public event Action<string> Log;

        public void Start()
        {
            new Thread(UdpLoop) { IsBackground = true }.Start();
            Task.Run(SearchLoop);
        }

        async Task SearchLoop()
        {
            while (!life.IsCancellationRequested)
            {
                if (tcp == null)
                {
                    var arg = new { name = Name, ip = Local.ToString(), port = ((IPEndPoint)udp.Client.LocalEndPoint).Port, link = false, IsConnected = false };
                    var b = new Packet(Cmd.Hostsearch, JsonSerializer.Serialize(arg), null).ToBytes();
                    try { udp.Send(b, b.Length, search); } catch (Exception e) { Log?.Invoke($"search: {e.Message}"); }
                }
                try { await Task.Delay(SearchEvery, life.Token); } catch { return; }
            }
        }

        void UdpLoop()
        {
            var remote = new IPEndPoint(IPAddress.Any, 0);
            while (!life.IsCancellationRequested)
            {
                try
                {
                    var b = udp.Receive(ref remote);
                    if (Packet.TryRead(b, b.Length, out var p) == 0 || p.Cmd != Cmd.Theconnection || tcp != null)
                        continue;
                    var arg = JsonNode.Parse(p.Str);
                    var ip = (string)arg["ip"];
                    Link(new IPEndPoint(string.IsNullOrEmpty(ip) ? remote.Address : IPAddress.Parse(ip), (int)arg["port"]));
                }
                catch (Exception e) when (!life.IsCancellationRequested) { Log?.Invoke($"udp: {e.Message}"); }
                catch { return; }
            }
        }

        void Link(IPEndPoint host)
        {
            var c = new TcpClient(new IPEndPoint(Local, 0));
            try { c.Connect(host); }
            catch (Exception e) { c.Dispose(); Log?.Invoke($"link {host}: {e.Message}"); return; }
            tcp = c;
            Log?.Invoke($"linked to {host}");
            new Thread(() => TcpLoop(c)) { IsBackground = true }.Start();
        }

        void TcpLoop(TcpClient c)
        {
            var buf = new byte[65536];
            int count = 0, used;
            try
            {
                var s = c.GetStream();
                int n;
                while ((n = s.Read(buf, count, buf.Length - count)) > 0)
                {
                    count += n;
                    while ((used = Packet.TryRead(buf, count, out var p)) > 0)
                    {
                        Array.Copy(buf, used, buf, 0, count - used);
                        count -= used;
                        Handle(p);
                    }
                }
            }
            catch (Exception e) { Log?.Invoke($"tcp: {e.Message}"); }
            c.Dispose();
            if (tcp == c) tcp = null;
            StopPlay(SeatState.Idle);
            Log?.Invoke("unlinked");
        }

        void Handle(Packet p)
        {
            Log?.Invoke($"got {p.Cmd} {p.Str}");
            switch (p.Cmd)
            {
                case Cmd.Playafilm:
                    var j = JsonNode.Parse(p.Str);
                    Film = (string)j["Id"];
                    PlayTime = (double)j["PlayTime"];
                    LanguageId = (int?)j["LanguageId"] ?? 0;
                    State = SeatState.Ready;
                    Send(new Packet(Cmd.Readytoplayfromthemachine, Film, Name));
                    break;
                case Cmd.Synchronousplayback:
                    var k = JsonNode.Parse(p.Str);
                    var t = (double)k["PlayTime"];
                    Play((string)k["Id"], t > 0 ? TimeSpan.FromSeconds(t) : FilmLength);
                    break;
                case Cmd.Stopplaying:
                    StopPlay(SeatState.Stopped);
                    break;
                case Cmd.Stopsignal:
                    if (p.Str == "true") StopPlay(SeatState.Stopped);
                    break;
            }
        }

        void Play(string film, TimeSpan length)
        {
            StopPlay(SeatState.Playing);
            var run = play = new CancellationTokenSource();
            Film = film;
            Task.Run(async () =>
            {
                var sw = Stopwatch.StartNew();
                try
                {
                    TimeSpan now;
                    do
                    {
                        await Task.Delay(Tick, run.Token);
                        now = sw.Elapsed < length ? sw.Elapsed : length;
                        Send(new Packet(Cmd.Broadcastpace, JsonSerializer.Serialize(new { time = length, now }), Name));
                    } while (now < length);
                    State = SeatState.Ended;
                    Send(new Packet(Cmd.Endoftheplay, "{}", Name));
                }
                catch (OperationCanceledException) { }
            });
        }

        void StopPlay(SeatState state)
        {
            play?.Cancel();
            play = null;
            State = state;
        }

        void Send(Packet p)
        {
            var b = p.ToBytes();
            lock (sendLock)
            {
                try { tcp?.GetStream().Write(b); } catch (Exception e) { Log?.Invoke($"send: {e.Message}"); }
            }
        }

        /// <summary>The seat is switched off: its link closes.</summary>
        public void Dispose()
        {
            life.Cancel();
            StopPlay(SeatState.Idle);
            udp.Dispose();
            tcp?.Close();
        }
    }
}
