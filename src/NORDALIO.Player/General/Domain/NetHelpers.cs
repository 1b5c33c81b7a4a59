using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace NORDALIO.General.Domain
{
	public static class Api
	{
		/// <summary>
		/// 是否有可用的网络 (Sensapi IsNetworkAlive), flags = 1 (NETWORK_ALIVE_LAN) 时有
		/// </summary>
		public static bool IsNetworkAlive(ref int flags)
		{
			var alive = NetworkInterface.GetIsNetworkAvailable();
			flags = alive ? 1 : 0;
			return alive;
		}
	}

	public static class TCPHelper
	{
		/// <summary>
		/// Socket.IOControl(KeepAliveValues) 的参数: 开关, 首次探测前的空闲毫秒, 探测间隔毫秒
		/// </summary>
		public static byte[] KeepAlive(int onOff, int keepAliveTime, int keepAliveInterval)
		{
			var buf = new byte[12];
			BitConverter.GetBytes((uint)onOff).CopyTo(buf, 0);
			BitConverter.GetBytes((uint)keepAliveTime).CopyTo(buf, 4);
			BitConverter.GetBytes((uint)keepAliveInterval).CopyTo(buf, 8);
			return buf;
		}
	}

	public static class NetCloseExtensions
	{
		public static void CloseTCPServer(this TcpListener tcp)
		{
			try { tcp?.Stop(); } catch { }
		}

		public static void CloseUDP(this UdpClient udp)
		{
			try { udp?.Close(); } catch { }
		}

		public static void CloseTCP(this TcpClient tcp)
		{
			try { tcp?.Close(); } catch { }
		}
	}

	public static class NumericStringExtensions
	{
		/// <summary>
		/// 非空且只含 0-9
		/// </summary>
		public static bool IsNumeric(this string str)
		{
			return !string.IsNullOrEmpty(str) && str.All(c => c >= '0' && c <= '9');
		}
	}
}

namespace NORDALIO.Security.Utils
{
	public static class LocalMachineHelper
	{
		public static string GetComputerName()
		{
			return Environment.MachineName;
		}
	}
}
