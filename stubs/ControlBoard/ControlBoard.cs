// Stand-in for the machine's control board (coin acceptor, emergency stop button, knob) that the player reads on its
// serial port (HWRPC through PortProcessor + ShadowCtrlPKG). It speaks the board's frames:
//   AA AA lenHi lenLo cmd ... EE EE   (len = bytes after the length, EE EE included)
//   0x2D coin:  2D recordId coinsHi coinsLo 00 00   (the player echoes the frame back as acknowledgement)
//   'N' inputs: 4E 00 bits                          (bit0 emergency stop, bit5 knob button)
//   'o' knob:   6F dir steps                        (dir 1 = clockwise / right, 0 = left)
// It sends what a person at the machine causes, when told to, and prints what the player sends back.
using System.Collections.Concurrent;
using System.IO.Ports;

public class ControlBoard : IDisposable
{
    public const string Help = "commands: coin N | resend | emc on|off | press | release | click | left N | right N | quit";

    private readonly SerialPort port;
    private readonly TextWriter output;
    private readonly List<byte> incoming = new();
    private byte recordId, inputs;
    private byte[] lastCoin;

    /// <summary>Frames the player sent back, in order.</summary>
    public BlockingCollection<byte[]> Received { get; } = new();

    public ControlBoard(string portName, TextWriter output)
    {
        this.output = output;
        port = new SerialPort(portName, 9600);
        port.DataReceived += (s, e) => Read();
        port.Open();
    }

    public void Command(string line)
    {
        var w = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        int n = w.Length > 1 && int.TryParse(w[1], out var v) ? v : 1;
        switch (w[0])
        {
            case "coin": lastCoin = Frame(0x2D, ++recordId, (byte)(n >> 8), (byte)n, 0, 0); Send(lastCoin); break;
            case "resend": if (lastCoin != null) Send(lastCoin); break;
            case "emc": Inputs(0x01, w.Length > 1 && w[1] == "on"); break;
            case "press": Inputs(0x20, true); break;
            case "release": Inputs(0x20, false); break;
            case "click": Inputs(0x20, true); Thread.Sleep(50); Inputs(0x20, false); break;
            case "left": Send(Frame((byte)'o', 0, (byte)n)); break;
            case "right": Send(Frame((byte)'o', 1, (byte)n)); break;
            default: output.WriteLine(Help); break;
        }
    }

    private void Inputs(byte bit, bool on)
    {
        inputs = (byte)(on ? inputs | bit : inputs & ~bit);
        Send(Frame((byte)'N', 0, inputs));
    }

    private static byte[] Frame(params byte[] body)
    {
        int len = body.Length + 2;
        return [0xAA, 0xAA, (byte)(len >> 8), (byte)len, .. body, 0xEE, 0xEE];
    }

    private void Send(byte[] frame)
    {
        port.Write(frame, 0, frame.Length);
        output.WriteLine("sent " + Convert.ToHexString(frame));
    }

    private void Read()
    {
        lock (incoming)
        {
            if (!port.IsOpen) return;
            var buf = new byte[port.BytesToRead];
            incoming.AddRange(buf[..port.Read(buf, 0, buf.Length)]);
            for (int i = 1; i < incoming.Count; i++)
            {
                if (incoming[i - 1] != 0xEE || incoming[i] != 0xEE) continue;
                var frame = incoming.GetRange(0, i + 1).ToArray();
                incoming.RemoveRange(0, i + 1);
                i = 0;
                bool ack = lastCoin != null && frame.SequenceEqual(lastCoin);
                output.WriteLine("recv " + Convert.ToHexString(frame) + (ack ? $" (ack of coin, record {frame[5]})" : ""));
                Received.Add(frame);
            }
        }
    }

    public void Dispose() { lock (incoming) port.Dispose(); }

    public static void Main(string[] args)
    {
        if (args.Length == 0) { Console.WriteLine("usage: ControlBoard <serial port>; " + Help); return; }
        var name = args[0];
        using var board = new ControlBoard(name, Console.Out);
        Console.WriteLine($"control board on {name}; {Help}");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            board.Command(line);
    }
}
