using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging;

namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 主机网络的基础: UDP 收发, 收包回调
	/// </summary>
	public abstract class NetBase
	{
		private readonly ILogger log;

		protected NetBase(ILogger log)
		{
			this.log = log;
		}

		protected UdpClient NetUdp { get; set; }
		protected UdpClient SendUdp { get; set; }

		public virtual event EventHandler<BaseEventArg<EAppCmd>> RecivePackge;

		protected abstract void InitService();
		protected abstract void HandleUdp(byte[] buf, IPEndPoint remote);
		protected abstract void InitUDP();
		protected abstract void InitTCP();
		public abstract void Send(BaseEventArg<EAppCmd> baseEventArg);
		public abstract bool Init(object config = null);

		protected virtual void UdpReciveServer(IAsyncResult ar)
		{
			var udp = (UdpClient)ar.AsyncState;
			var remote = new IPEndPoint(IPAddress.Any, 0);
			byte[] buf = null;
			try
			{
				buf = udp.EndReceive(ar, ref remote);
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			catch (Exception ex)
			{
				log.LogError(ex, "Recive udp erro");
			}
			try
			{
				udp.BeginReceive(UdpReciveServer, udp);
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			try
			{
				if (buf != null)
					HandleUdp(buf, remote);
			}
			catch (Exception ex)
			{
				log.LogError(ex, "Handle udp erro");
			}
		}

		protected bool SendUDP(byte[] buf, IPEndPoint remote)
		{
			try
			{
				SendUdp.Send(buf, buf.Length, remote);
				return true;
			}
			catch (Exception ex)
			{
				log.LogError(ex, "Send udp erro");
				return false;
			}
		}
	}
}
