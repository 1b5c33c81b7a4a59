/*
 * Runs the host side of a LAN link with numbered slave machines. It listens on a multicast UDP
 * group for Hostsearch announcements from machines in its own group and records each one in
 * Machines. It answers each one with a Theconnection packet carrying its TCP port, and the slave
 * then connects over TCP. The accept callback matches that connection by remote IP to a recorded
 * item, which takes over the socket and reports received bytes and connection changes back through
 * the handlers wired here. Parsed packets are raised through RecivePackge, and the Send and
 * SendAll overloads push encoded commands to connected items.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using NORDALIO.General.Domain;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player.Services.Connects
{
	public class Host : NetBase
	{
		/// <summary>
		/// Filled by HandleUdp; nothing in this class removes entries, so a dropped machine stays
		/// listed with IsConnected false.
		/// </summary>
		public virtual List<IMahcineItem> Machines { get; } = new List<IMahcineItem>();

		protected readonly ILogger<Host> log;

		public Host(ILogger<Host> log, IOptions<DebugConfig> op, IOptions<NetConfig> net) : base(log)
		{
			this.log = log;
			Config.Trace = op.Value.TraceNet;
			Config.Apply(net.Value);
		}
		~Host()
		{
			NetTcp.CloseTCPServer();
		}



		bool LastNetState = true;
		/// <summary>
		/// Guards HandleUdp's find-or-add on Machines so repeated announcements from one machine
		/// yield a single item.
		/// </summary>
		protected object udplinkLoker = new object();



		protected virtual void CheckLink(MachineName n)
		{
		}



		public event EventHandler<bool> ConnectedChanged;
		public override event EventHandler<BaseEventArg<EAppCmd>> RecivePackge;
		public bool IsConnected { get; set; }



		/// <summary>
		/// Runs forever on the task Init starts. It checks the network once a second and, when the
		/// network comes back after being down, closes both UDP clients and calls InitUDP again to
		/// rejoin the multicast group.
		/// </summary>
		protected override void InitService()
		{
			int flag = 1;
			LastNetState = Api.IsNetworkAlive(ref flag);
			while (true)
			{
				Thread.Sleep(1000);
				bool isAlive = Api.IsNetworkAlive(ref flag);
				if (isAlive != LastNetState)
				{
					log.LogInformation($"Network state change{isAlive}");
					LastNetState = isAlive;
					if (isAlive)
					{
						try { SendUdp.Close(); } catch (Exception) { }
						NetUdp.CloseUDP();
						InitUDP();
					}
				}
			}
		}

		protected virtual IMahcineItem CreatItem(IPAddress remoteIP, MachineName n, IPEndPoint remote)
		{
			return new MahcineItemBase()
			{
				RemoteIP = remoteIP,
				ID = n,
				UDPRemoteEp = remote,
			};
		}



		/// <summary>
		/// Datagrams that fail to parse or are not Hostsearch are ignored. For a machine in this
		/// host's group with Num above zero, the reply port is replaced by the announced port, and
		/// one of three cases follows. An unknown machine is created, wired to this host's handlers
		/// and added. A known one where either side reports disconnected gets its endpoint, and its
		/// IP if changed, updated and is answered again. A known one with both sides connected is
		/// left alone.
		/// </summary>
		protected override void HandleUdp(byte[] buf, IPEndPoint remote)
		{
			var cmd = new BaseEventArg<EAppCmd>();
			if (!cmd.FromBytes(buf, o => (EAppCmd)o))
			{
				if (Config.Trace) Console.WriteLine("The host received an error UDPinformation");
				return;
			}

			if (Config.Trace) Console.WriteLine($"Host receivedUDPinformation{cmd.Cmd}");
			if (cmd.Cmd == EAppCmd.Hostsearch)
			{
				var arg = cmd.GetDynamic<NetConnectionArg>();
				if (Config.Trace) Console.WriteLine("UDP information" + arg.ip);
				var n = new MachineName(arg.name);
				if (n.Group == Config.Machine.Group)
				{
					if (Config.Trace) Console.WriteLine("This is this machine from machine,Ready to connect");
					var ip = remote.Address;
					// Num stays 0 for names that did not parse, so such machines are dropped here.
					if (n.Num <= 0)
					{
						if (Config.Trace) Console.WriteLine("Serial number of this slave" + n.Num.ToString("X2") + " Less than or equal to0");
						return;
					}
					lock (udplinkLoker)
					{
						remote.Port = arg.port;
						var item = Machines.FirstOrDefault(o => o.ID == n);
						if (item == null)
						{
							item = CreatItem(ip, n, remote);
							item.TcpReciveEvent += Item_TcpReciveEvent;
							item.ConnectedChanged += Item_ConnectedChanged;
							Machines.Add(item);
							SendLink(remote);
							CheckLink(n);
						}
						else if (!item.IsConnected || !arg.IsConnected)
						{
							item.UDPRemoteEp = remote;
							if (item.CheckIP(ip))
							{
								if (Config.Trace) Console.WriteLine($"{n}Same machine connection");
								SendLink(remote);
								CheckLink(n);
							}
							else
							{
								if (Config.Trace) Console.WriteLine($"{n}Intermachine connection");
								item.RemoteIP = ip;
								SendLink(remote);
								CheckLink(n);
							}
						}
						else if (Config.Trace) Console.WriteLine($"{n}Not disconnected yet,No connection required");
					}
				}
			}
		}

		protected override void InitUDP()
		{
			NetUdp = new UdpClient(Config.LocalUdpEp);
			NetUdp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.IpTimeToLive, true);
			SendUdp = new UdpClient(new IPEndPoint(Config.LocalIPAddress, 0));
			log.LogInformation($"Local - {Config.LocalUdpEp} Mult - {Config.MulticastEP}");

			NetUdp.JoinMulticastGroup(Config.MulticastEP.Address, Config.LocalIPAddress);
			NetUdp.BeginReceive(UdpReciveServer, NetUdp);
		}

		/// <summary>
		/// Forwards each item's change as a Connectionstatus packet on its own task. The host-wide
		/// flag means every machine is connected, which is true when Machines is empty. It is only
		/// recomputed while ConnectedChanged has subscribers, and the event is raised only when the
		/// flag flips.
		/// </summary>
		protected void Item_ConnectedChanged(MachineName id, bool connected)
		{
			var cmd = new BaseEventArg<EAppCmd>(EAppCmd.Connectionstatus, connected) { OtherData = id.ToString() };
			new Task(() => RecivePackge?.Invoke(id, cmd)).Start();

			if (ConnectedChanged != null)
			{
				var tmp = Machines.All(o => o.IsConnected);
				if (tmp != IsConnected)
				{
					IsConnected = tmp;
					new Task(() => ConnectedChanged?.Invoke(this, tmp)).Start();
				}
			}
		}

		/// <summary>
		/// One TCP read may hold several packets. The first is parsed and raised synchronously;
		/// GetNext is then called on the buffer repeatedly, and each further packet it yields is
		/// raised on its own task, so later handlers may run concurrently and out of order.
		/// </summary>
		protected void Item_TcpReciveEvent(MachineName machine, byte[] buf)
		{
			var cmd = new BaseEventArg<EAppCmd>();
			if (cmd.FromBytes(buf, o => (EAppCmd)o))
			{
				if (Config.Trace) Console.WriteLine($"To receive [{machine}] TCPinformation [{cmd.Cmd}] [{cmd.StrData}]");
				RecivePackge?.Invoke(machine, cmd);
			}
			while (cmd.GetNext(ref buf))
			{
				cmd = new BaseEventArg<EAppCmd>();
				if (cmd.FromBytes(buf, o => (EAppCmd)o))
				{
					if (Config.Trace) Console.WriteLine($"To receive [{machine}] TCPinformation [{cmd.Cmd}] [{cmd.StrData}]");
					if (RecivePackge != null)
					{
						var next = cmd;
						new Task(() => RecivePackge?.Invoke(machine, next)).Start();
					}
				}
			}
		}

		/// <summary>
		/// Tells a slave where to connect: the reply carries this host's IP string, its TCP port
		/// and the host-wide IsConnected flag, sent to the endpoint whose port HandleUdp took from
		/// the announcement.
		/// </summary>
		protected void SendLink(IPEndPoint remote)
		{
			var arg = new NetConnectionArg
			{
				ip = Config.LocalIPStr,
				port = Config.TCPPort,
				link = true,
				IsConnected = IsConnected
			};

			var bytes = new BaseEventArg<EAppCmd>(EAppCmd.Theconnection, arg).GetSendBytes(o => (int)o);
			var flag = SendUDP(bytes, remote);
			if (Config.Trace) Console.WriteLine($"Host send can connect - {remote} - {flag}");
		}

		protected TcpListener NetTcp { get; set; }

		public override void Send(BaseEventArg<EAppCmd> baseEventArg)
		{

			foreach (var item in Machines.Where(o => o.IsConnected))
			{
				log.LogInformation($"Send cmd {item.ID} - {baseEventArg.Cmd} {baseEventArg.StrData}");
				var b = baseEventArg.GetSendBytes(o => (int)o);
				item.Send(b);
			}
		}

		/// <summary>
		/// TCP and UDP setup fail independently: a TCP failure is logged and a UDP failure is
		/// swallowed. The monitor task starts either way, so this returns true even when neither
		/// socket opened.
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
				var task = new Task(InitService);
				task.Start();
				return true;
			}
			catch (Exception ex)
			{
				log.LogError("The slave communication module failed to be initialized. Procedure{1}{0}", ex, Environment.NewLine);
				return false;
			}
		}

		protected override void InitTCP()
		{
			NetTcp = new TcpListener(Config.LocalTcpEp);
			NetTcp.Start();
			NetTcp.BeginAcceptTcpClient(TcpLIstenServer, NetTcp);
		}

		/// <summary>
		/// Re-arms the accept before handling the new client so other slaves can connect meanwhile.
		/// A client is kept only if its remote address matches an item already recorded from a UDP
		/// announcement; that item's Init takes the socket, and any other client is closed.
		/// </summary>
		protected virtual void TcpLIstenServer(IAsyncResult ar)
		{
			TcpClient tcp;
			try
			{
				tcp = NetTcp.EndAcceptTcpClient(ar);
			}
			catch (Exception)
			{
				try { NetTcp.BeginAcceptTcpClient(TcpLIstenServer, NetTcp); } catch { }//接入时连接被重置: 接着等下一个; 监听已关闭: 停止
				return;
			}
			NetTcp.BeginAcceptTcpClient(TcpLIstenServer, NetTcp);
			if (Config.Trace) Console.WriteLine($"Host receivedTCPConnection request{tcp.Client.RemoteEndPoint}");
			var item = Machines.FirstOrDefault(o => o.CheckIP((tcp.Client.RemoteEndPoint as IPEndPoint).Address));
			if (item == null)
			{
				try { tcp.Close(); } catch { }
			}
			else
			{
				item.Init(tcp);
			}
		}
		public int[] GetOnlineCharts => Machines.Where(o => o.IsConnected).Select(o => o.ID.Num).ToArray();

		public bool IsOnline(MachineName id)
		{
			return Machines.Any(o => o.ID == id && o.IsConnected);
		}

		public bool Send(MachineName id, BaseEventArg<EAppCmd> cmd)
		{
			var item = Machines.FirstOrDefault(o => o.ID == id);
			if (item == null)
				return false;
			var bytes = cmd.GetSendBytes(o => (int)o);
			return item.Send(bytes);
		}

		/// <summary>
		/// 当 0&lt;indices.Length 发送到指定的设备
		/// 发送到所有的链接设备
		/// </summary>
		public void SendAll(BaseEventArg<EAppCmd> cmd, params int[] indices)
		{
			// Every sender thread blocks on this event until Set at the end releases them
			// together, so all targets start sending at about the same moment; a thread still
			// waiting after 10 seconds gives up.
			var sysn = new ManualResetEvent(false);
			var buf = cmd.GetSendBytes(o => (int)o);
			var tars = Machines.Where(o => o.IsConnected);
			if (indices != null && indices.Length > 0)
			{
				// Indices are matched against ID.Num, so indices {3, 5} keep only connected
				// machines numbered 3 or 5; the filter runs lazily when the foreach enumerates it.
				tars = tars.Where(o => indices.Contains(o.ID.Num));
			}
			foreach (var item in tars)
			{
				var task = new Thread(() =>
				{
					if (!sysn.WaitOne(10000))
						return;
					item.Send(buf);
				})
				{
					IsBackground = true,
					Priority = ThreadPriority.Highest
				};
				task.Start();
			}
			sysn.Set();
		}
		/// <summary>
		/// 发送到指定的设备
		/// </summary>
		public void SendAll(BaseEventArg<EAppCmd> cmd, params MachineName[] ids)
		{
			if (ids == null || !ids.Any())
				return;
			// Ids with no matching item or whose item is disconnected are dropped, and the method
			// returns early when none remain.
			var tars = ids.Select(o => Machines.FirstOrDefault(t => t.ID == o));
			tars = tars.Where(o => o != null && o.IsConnected);
			if (!tars.Any())
				return;
			var sysn = new ManualResetEvent(false);
			var buf = cmd.GetSendBytes(o => (int)o);
			foreach (var item in tars)
			{
				var task = new Task(() =>
				{
					if (!sysn.WaitOne(10000))
						return;
					item.Send(buf);
				});
				task.Start();
			}
			sysn.Set();
		}

		internal bool Send(int index, BaseEventArg<EAppCmd> cmd)
		{
			var item = Machines.FirstOrDefault(o => o.ID.Num == index);
			if (item == null)
				return false;
			var bytes = cmd.GetSendBytes(o => (int)o);
			return item.Send(bytes);
		}
		protected class Config
		{
			public static IPAddress LocalIPAddress { get; internal set; } = IPAddress.Parse("0.0.0.0");
			public static string LocalIPStr { get; internal set; }
			public static IPEndPoint LocalTcpEp { get; internal set; } = new IPEndPoint(IPAddress.Parse("0.0.0.0"), 12001);
			public static IPEndPoint LocalUdpEp { get; } = new IPEndPoint(IPAddress.Parse("0.0.0.0"), 11001);
			public static bool Trace { get; internal set; }
			public static MachineName Machine { get; set; } = new MachineName("M160");
			public static IPEndPoint MulticastEP { get; internal set; } = IPEndPoint.Parse("239.1.1.1:11001");
			public static int TCPPort { get; internal set; } = 12001;
			/// <summary>
			/// A null Multicast keeps the default group. A null LocalIP leaves the address,
			/// LocalIPStr (null) and the TCP endpoint at their defaults. Otherwise the TCP endpoint
			/// is rebuilt on the new address with TCPPort, while the UDP endpoint stays on all
			/// interfaces.
			/// </summary>
			internal static void Apply(NetConfig c)
			{
				if (c.Multicast != null) MulticastEP = IPEndPoint.Parse(c.Multicast);
				if (c.LocalIP == null) return;
				LocalIPAddress = IPAddress.Parse(c.LocalIP);
				LocalIPStr = c.LocalIP;
				LocalTcpEp = new IPEndPoint(LocalIPAddress, TCPPort);
			}
		}
	}
}
