using System.Buffers.Binary;
using System.Text;
using Newtonsoft.Json;

namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 主机与从机之间的数据包
	/// [长度 int32][命令 int32][StrData 字节数 int32][OtherData 字节数 int32][StrData UTF8][OtherData UTF8] (小端, 字节数 -1 = null)
	/// 长度 = 其后的字节数
	/// </summary>
	public class BaseEventArg<T>
	{
		const int Head = 16;
		int length;

		public BaseEventArg()
		{
		}

		public BaseEventArg(T cmd)
		{
			Cmd = cmd;
		}

		/// <param name="data">字符串原样发送, 其他对象转为 JSON</param>
		public BaseEventArg(T cmd, object data) : this(cmd)
		{
			StrData = data as string ?? JsonConvert.SerializeObject(data);
		}

		public T Cmd { get; set; }
		public string StrData { get; set; }
		public string OtherData { get; set; }

		public TD GetDynamic<TD>()
		{
			return JsonConvert.DeserializeObject<TD>(StrData ?? "");
		}

		public byte[] GetSendBytes(Func<T, int> conv)
		{
			var str = StrData == null ? null : Encoding.UTF8.GetBytes(StrData);
			var other = OtherData == null ? null : Encoding.UTF8.GetBytes(OtherData);
			var buf = new byte[Head + (str?.Length ?? 0) + (other?.Length ?? 0)];
			BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(0), buf.Length - 4);
			BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(4), conv(Cmd));
			BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(8), str?.Length ?? -1);
			BinaryPrimitives.WriteInt32LittleEndian(buf.AsSpan(12), other?.Length ?? -1);
			str?.CopyTo(buf, Head);
			other?.CopyTo(buf, Head + (str?.Length ?? 0));
			return buf;
		}

		/// <summary>
		/// 从缓冲区开头读取一个数据包
		/// </summary>
		public bool FromBytes(byte[] buf, Func<int, T> conv)
		{
			if (buf == null || buf.Length < Head)
				return false;
			var len = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(0));
			var s = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(8));
			var o = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(12));
			if (s < -1 || o < -1 || len != Head - 4 + Math.Max(s, 0) + Math.Max(o, 0) || buf.Length < len + 4)
				return false;
			Cmd = conv(BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(4)));
			StrData = s < 0 ? null : Encoding.UTF8.GetString(buf, Head, s);
			OtherData = o < 0 ? null : Encoding.UTF8.GetString(buf, Head + Math.Max(s, 0), o);
			length = len + 4;
			return true;
		}

		/// <summary>
		/// 缓冲区中在本数据包之后还有数据时, 去掉本数据包并返回 true
		/// </summary>
		public bool GetNext(ref byte[] buf)
		{
			if (length <= 0 || buf.Length <= length)
				return false;
			buf = buf[length..];
			return true;
		}
	}
}
