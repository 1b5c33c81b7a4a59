using System.Net;
using System.Net.Sockets;

namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 主机上的一台从机 (一条 TCP 连接)
	/// </summary>
	public interface IMahcineItem
	{
		event Action<MachineName, bool> ConnectedChanged;
		event Action<MachineName, byte[]> TcpReciveEvent;
		MachineName ID { get; }
		bool IsConnected { get; }
		IPAddress RemoteIP { get; set; }
		IPEndPoint UDPRemoteEp { get; set; }
		bool CheckIP(IPAddress ip);
		void Init(TcpClient tcp);
		bool Send(byte[] buf);
	}
}
