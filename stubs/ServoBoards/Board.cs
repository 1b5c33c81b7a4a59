// Stands in for one "1297" Ethernet servo/IO board, the device AlvaLix.MotionController drives: its TCP link on port 502
// (the frames MotionController sends, and the status frame that AlvaLix's Cls_SocketTCP polls for), its 6 axes,
// DO/DI outputs/inputs, alarms, homing, and the playing of motion .bin files that arrive through its SFTP service
// (sftp_board.py, port 1699) in <root>/app/Documents/Movie.
// Frames: [src][n][00][cmd] + n bytes + CRC16 (Modbus, low byte first).
//   cmd 04 addr 1297 / 272+ax: control (mode, control byte 01 set mode / 20 home / 80 e-stop / 10 clear alarm, DO byte)
//   cmd 04 addr 528+ax: move axis (position, speed); addr 1553: PWM
//   cmd 03: use file (UTF-16 name); cmd 05: 1 play once / 2 loop / 4 stop; cmd 02: sync play time (ms)
//   cmd 06: status query -> [01][44][00][06][6] + 6 x ([ax][position 4][1=homed][alarm code]) + [DI] + CRC16
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ServoBoards
{
    public class Board : IDisposable
    {
        public const int Axes = 6;
        public static Action<string> Log = Console.WriteLine;
        public string Ip { get; }
        public string Name { get; set; }
        public string Id { get; }
        public string MovieDir { get; }
        public int[] Position { get; } = new int[Axes + 1];
        public bool[] Homed { get; } = new bool[Axes + 1];
        public byte[] AlarmCode { get; } = new byte[Axes + 1];
        public byte DO { get; private set; }
        public byte DI { get; set; }
        public int Mode { get; private set; }
        public string FileName { get; private set; }
        /// <summary>Frames received and handled, status queries left out.</summary>
        public List<byte[]> Frames { get; } = new();
        /// <summary>Points of the file being played: (time ms, axis, position, effect).</summary>
        public List<(int Time, int Axis, int Position, int Effect)> Played { get; } = new();

        readonly TcpListener listener;
        readonly Process sftp;
        readonly object gate = new();
        readonly List<TcpClient> clients = new();
        CancellationTokenSource play;
        long playShift;

        public Board(string ip, string name, string root, string sftpUser, string sftpPassword)
        {
            Ip = ip;
            Name = name;
            Id = "1297-" + ip.Split('.')[3];
            MovieDir = Path.Combine(root, "app", "Documents", "Movie");
            Directory.CreateDirectory(MovieDir);
            listener = new TcpListener(IPAddress.Parse(ip), 502);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            var psi = new ProcessStartInfo("/usr/bin/python3") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "sftp_board.py"), ip, "1699", root, sftpUser, sftpPassword })
                psi.ArgumentList.Add(a);
            sftp = Process.Start(psi);
            var ready = sftp.StandardOutput.ReadLineAsync();
            if (!ready.Wait(TimeSpan.FromSeconds(15)) || ready.Result != "ready")
            {
                sftp.Kill();
                throw new InvalidOperationException($"SFTP of {name} did not start: {sftp.StandardError.ReadToEnd()}");
            }
            Log($"[{Name}] {ip}: TCP 502, SFTP 1699, files in {MovieDir}");
        }

        public void RaiseAlarm(int ax, byte code)
        {
            lock (gate) AlarmCode[ax] = code;
            Log($"[{Name}] alarm {code} on axis {ax}");
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                var s = client.GetStream();
                var head = new byte[4];
                try
                {
                    while (true)
                    {
                        s.ReadExactly(head);
                        var f = new byte[4 + head[1] + 2];
                        head.CopyTo(f, 0);
                        s.ReadExactly(f, 4, f.Length - 4);
                        if (Crc(f, f.Length - 2) != (f[^2] | f[^1] << 8))
                        {
                            Log($"[{Name}] bad CRC: {Convert.ToHexString(f)}");
                            continue;
                        }
                        var reply = Handle(f);
                        if (reply != null)
                            lock (s) s.Write(reply);
                    }
                }
                catch (Exception) { }
            }
        }

        static int BE(byte[] f, int i) => f[i] << 24 | f[i + 1] << 16 | f[i + 2] << 8 | f[i + 3];

        byte[] Handle(byte[] f)
        {
            if (f[3] == 0x06)
                return Status();
            switch (f[3])
            {
                case 0x04:
                    int addr = BE(f, 4);
                    if (addr == 1297 || addr > 272 && addr <= 272 + Axes)
                        Control(addr == 1297 ? Enumerable.Range(1, Axes) : new[] { addr - 272 }, f[8], f[9], f[14]);
                    else if (addr > 528 && addr <= 528 + Axes)
                        Move(addr - 528, BE(f, 8), f[12] << 8 | f[13]);
                    else if (addr == 1553)
                        Log($"[{Name}] PWM frequency {f[14]}00 Hz, ratio {f[15]}");
                    break;
                case 0x03:
                    FileName = Encoding.Unicode.GetString(f, 4, f[1] - 2);
                    Log($"[{Name}] use file {FileName}: {(File.Exists(Path.Combine(MovieDir, FileName)) ? "found" : "missing")}");
                    break;
                case 0x05:
                    int v = BE(f, 4);
                    if (v == 1 || v == 2) Play(v == 2);
                    else if (v == 4) Stop("stop");
                    break;
                case 0x02:
                    playShift = BE(f, 4) - Environment.TickCount64;
                    Log($"[{Name}] play time set to {BE(f, 4)} ms");
                    break;
            }
            lock (Frames) Frames.Add(f);
            return null;
        }

        void Control(IEnumerable<int> axes, byte mode, byte control, byte io)
        {
            lock (gate)
            {
                if (control == 0x10)
                {
                    foreach (var ax in axes) AlarmCode[ax] = 0;
                    Log($"[{Name}] alarms cleared on axes {string.Join(",", axes)}");
                }
                else if (control == 128)
                    Stop("emergency stop");
                else if (control == 32)
                {
                    Log($"[{Name}] homing axes {string.Join(",", axes)}");
                    foreach (var ax in axes.Where(a => AlarmCode[a] == 0).ToList())
                    {
                        Homed[ax] = false;
                        Task.Delay(600).ContinueWith(_ => { lock (gate) { Position[ax] = 0; Homed[ax] = AlarmCode[ax] == 0; } });
                    }
                }
                else
                {
                    if (Mode != mode) Log($"[{Name}] mode {mode:00} ({(mode == 1 ? "PC control" : mode == 2 ? "homing" : mode == 3 ? "board control" : "idle")})");
                    Mode = mode;
                    if (mode == 1 && DO != io)
                    {
                        DO = io;
                        Log($"[{Name}] DO {Convert.ToString(io, 2).PadLeft(8, '0')}");
                    }
                }
            }
        }

        void Move(int ax, int position, int speed)
        {
            lock (gate)
            {
                if (AlarmCode[ax] != 0)
                {
                    Log($"[{Name}] axis {ax} in alarm, move to {position} refused");
                    return;
                }
                Position[ax] = position;
            }
            Log($"[{Name}] axis {ax} -> {position} (speed {speed})");
        }

        void Play(bool loop)
        {
            var path = Path.Combine(MovieDir, FileName ?? "");
            if (FileName == null || !File.Exists(path))
            {
                Log($"[{Name}] play: no file");
                return;
            }
            var bin = File.ReadAllBytes(path);
            Stop(null);
            var cts = play = new CancellationTokenSource();
            lock (Played) Played.Clear();
            Log($"[{Name}] plays {FileName}: {bin.Length / 26} points, {(bin.Length >= 26 ? BE(bin, bin.Length / 26 * 26 - 26) : 0)} ms{(loop ? ", loop" : "")}");
            new Thread(() =>
            {
                do
                {
                    playShift = -Environment.TickCount64;
                    for (int i = 0; i + 26 <= bin.Length && !cts.IsCancellationRequested; i += 26)
                    {
                        int time = BE(bin, i), ax = bin[i + 13 + 4], pos = BE(bin, i + 13 + 5);
                        while (!cts.IsCancellationRequested && Environment.TickCount64 + playShift < time)
                            Thread.Sleep(5);
                        if (cts.IsCancellationRequested) break;
                        lock (gate)
                        {
                            if (ax >= 1 && ax <= Axes && AlarmCode[ax] == 0) Position[ax] = pos;
                            DO = bin[i + 11];
                        }
                        lock (Played) Played.Add((time, ax, pos, bin[i + 11]));
                    }
                } while (loop && !cts.IsCancellationRequested);
                if (!cts.IsCancellationRequested) Log($"[{Name}] {FileName} played to the end");
                cts.Cancel();
            }) { IsBackground = true }.Start();
        }

        void Stop(string why)
        {
            if (play != null && !play.IsCancellationRequested)
            {
                play.Cancel();
                if (why != null) Log($"[{Name}] {why}: playing stopped");
            }
        }

        byte[] Status()
        {
            var f = new List<byte> { 0x01, 44, 0x00, 0x06, Axes };
            lock (gate)
            {
                for (int ax = 1; ax <= Axes; ax++)
                {
                    f.Add((byte)ax);
                    f.AddRange(new[] { (byte)(Position[ax] >> 24), (byte)(Position[ax] >> 16), (byte)(Position[ax] >> 8), (byte)Position[ax] });
                    f.Add((byte)(Homed[ax] ? 1 : 0));
                    f.Add(AlarmCode[ax]);
                }
                f.Add(DI);
            }
            int crc = Crc(f.ToArray(), f.Count);
            f.Add((byte)crc);
            f.Add((byte)(crc >> 8));
            return f.ToArray();
        }

        public static int Crc(byte[] data, int len)
        {
            int crc = 0xffff;
            for (int i = 0; i < len; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) == 1 ? crc >> 1 ^ 0xa001 : crc >> 1;
            }
            return crc;
        }

        public void Dispose()
        {
            Stop(null);
            listener.Stop();
            lock (clients) clients.ForEach(c => c.Close());
            try { sftp.StandardInput.Close(); sftp.Kill(); sftp.WaitForExit(2000); } catch (Exception) { }
        }
    }
}
