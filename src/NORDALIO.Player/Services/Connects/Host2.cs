/*
 * Variant host that receives multicast UDP on a dedicated task with blocking reads instead of the
 * callback-based receive, and skips the network monitor.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player.Services.Connects
{
	public class Host2 : Host
	{
		public Host2(ILogger<Host2> log, IOptions<DebugConfig> op, IOptions<NetConfig> net) : base(log, op, net)
		{
		}
		protected override void InitUDP()
		{
			NetUdp = new UdpClient(Config.LocalUdpEp);
			NetUdp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);
			SendUdp = new UdpClient(new IPEndPoint(Config.LocalIPAddress, 0));
			log.LogInformation($"Local - {Config.LocalUdpEp} Mult - {Config.MulticastEP}");

			NetUdp.JoinMulticastGroup(Config.MulticastEP.Address, Config.LocalIPAddress);

			// The loop never exits: a failed receive is logged and the next Receive is attempted,
			// with each datagram handed to HandleUdp on this task.
			var task = new Task(() =>
			{
				var remote = new IPEndPoint(IPAddress.Any, 0);
				while (true)
				{
					try
					{
						var buf = NetUdp.Receive(ref remote);
						HandleUdp(buf, remote);
					}
					catch (Exception ex)
					{
						log.LogError(ex, "Recive udp erro");
					}
				}
			});
			task.Start();
		}
		/// <summary>
		/// Unlike the base Init, no monitor task is started, so UDP is not rebuilt after a network
		/// outage.
		/// </summary>
		public override bool Init(object config = null)
		{
			try
			{
				try
				{
					InitTCP();
				}
				catch (Exception ex)
				{
					log.LogError("TCP server startup fatal error");
					log.LogException(ex);
				}
				try
				{
					InitUDP();

				}
				catch
				{

				}
				return true;
			}
			catch (Exception ex)
			{
				log.LogError("The slave communication module failed to be initialized. Procedure{1}{0}", ex, Environment.NewLine);
				return false;
			}
		}


	}
}
