// Stands in for the seat machines' side of the LAN protocol: the packet the player's BaseEventArg<EAppCmd> writes
// ([length][cmd][str bytes][other bytes][str][other], int32 little-endian, -1 = null) and the command values of its EAppCmd.
using System.Buffers.Binary;
using System.Text;

namespace NORDALIO.Stubs.Seats
{
    public static class Cmd
    {
        public const int Hostsearch = 1, Theconnection = 2, Stopsignal = 4, Playafilm = 5, Synchronousplayback = 6,
            Stopplaying = 7, Readytoplayfromthemachine = 10, Broadcastpace = 11, Endoftheplay = 12;
    }

    public record Packet(int Cmd, string Str, string Other)
    {
        public byte[] ToBytes()
        {
            var s = Str == null ? null : Encoding.UTF8.GetBytes(Str);
            var o = Other == null ? null : Encoding.UTF8.GetBytes(Other);
            var buf = new byte[16 + (s?.Length ?? 0) + (o?.Length ?? 0)];
            BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(0), buf.Length - 4);
            BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(4), Cmd);
            BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(8), s?.Length ?? -1);
            BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(12), o?.Length ?? -1);
            s?.CopyTo(buf, 16);
            o?.CopyTo(buf, 16 + (s?.Length ?? 0));
            return buf;
        }

        /// <summary>Reads the first whole packet of buf (count bytes); returns its size, or 0 when it is not complete yet.</summary>
        public static int TryRead(byte[] buf, int count, out Packet p)
        {
            p = null;
            if (count < 16) return 0;
            int len = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(0)), s = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(8)),
                o = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(12));
            if (len != 12 + Math.Max(s, 0) + Math.Max(o, 0)) throw new InvalidDataException("bad packet");
            if (count < len + 4) return 0;
            p = new Packet(BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(4)),
                s < 0 ? null : Encoding.UTF8.GetString(buf, 16, s),
                o < 0 ? null : Encoding.UTF8.GetString(buf, 16 + Math.Max(s, 0), o));
            return len + 4;
        }
    }
}
