/*
 * Wraps one slave's TCP socket. Init adopts an accepted connection, enables keep-alive and starts
 * an asynchronous receive chain. That chain copies each read out of a shared buffer and raises
 * TcpReciveEvent, while connect and disconnect transitions are raised through ConnectedChanged on
 * separate tasks. Send writes synchronously and reports failure as false.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NORDALIO.General.Domain;

namespace NORDALIO.Player.Services.Connects
{
	public class MahcineItemBase : IMahcineItem
	{
		public virtual event Action<MachineName, bool> ConnectedChanged;
		public virtual event Action<MachineName, byte[]> TcpReciveEvent;
		public MachineName ID { get; set; }
		public bool IsConnected { get; protected set; }
		public IPAddress RemoteIP { get; set; }
		public TcpClient Tcp { get; set; }
		public IPEndPoint UDPRemoteEp { get; set; }

		protected List<ArraySegment<byte>> buffers = new List<ArraySegment<byte>>();

		protected Socket Client => Tcp.Client;


		~MahcineItemBase()
		{
			Tcp.CloseTCP();
		}


		protected byte[] bufss;
		public bool CheckIP(IPAddress ip)
		{
			return RemoteIP.Equals(ip);
		}

		/// <summary>
		/// The first call allocates the single 65535-byte receive buffer. Later calls reuse it and
		/// close the previous socket after the new one is installed.
		/// </summary>
		public virtual void Init(TcpClient tcp)
		{
			var old = Tcp;
			Tcp = tcp;//先换上新连接: 旧连接的接收回调就知道自己是旧的
			if (old != null)
			{
				old.Close();
			}
			else
			{
				bufss = new byte[65535];
				buffers.Add(new ArraySegment<byte>(bufss));
			}

			
			
			
			try {
				Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
				// A keep-alive failure is only logged; receiving still starts.
				Client.IOControl(IOControlCode.KeepAliveValues, TCPHelper.KeepAlive(1, 5000, 5000), null);
			} catch (Exception ex)
            {
				Console.WriteLine("KeepAliveValues " + ex.ToString());
            }
			
			try
			{
				Client.BeginReceive(buffers, SocketFlags.None, ReciveServer, Client);
				// ConnectedChanged is raised only on a transition, so a reconnect while still
				// marked connected raises nothing.
				if (!IsConnected)
				{
					IsConnected = true;
					new Task(() => ConnectedChanged?.Invoke(ID, IsConnected)).Start();
				}
			} catch (Exception ex)
            {
				Console.WriteLine("TCP Recive Erro - ");
				Console.WriteLine(ex.Message);
				IsConnected = false;
				new Task(() => ConnectedChanged?.Invoke(ID, IsConnected)).Start();
				Tcp.Close();
            }
		}

		public virtual bool Send(byte[] buf)
		{
			Console.WriteLine($"Send cmd {IsConnected} ");
			if (!IsConnected)
			{
				return false;
			}
			

			try
			{
				Client.Send(buf);
				return true;
			}
			catch (System.Exception ex)
			{

				Console.WriteLine("The host sends a TCP failure - " + ex.Message);
				return false;
			}
			

		}

		protected virtual void ReciveServer(IAsyncResult ar)
		{
			var client = ar.AsyncState as Socket;
			try
            {
				int num = client.EndReceive(ar);
				// A zero-byte read means the peer closed; throwing sends it into the disconnect
				// path below.
				if (num == 0) throw new SocketException((int)SocketError.Disconnecting);
				var buf = new byte[num];
				// The data is copied before the next BeginReceive because that read refills the
				// same buffer.
				Array.Copy(buffers[0].Array, 0, buf, 0, num);
				Client.BeginReceive(buffers, SocketFlags.None, ReciveServer, Client);
				if (!IsConnected)
				{
					IsConnected = true;
					new Task(() => ConnectedChanged.Invoke(ID, IsConnected)).Start();
				}
				try
				{
					TcpReciveEvent?.Invoke(ID, buf);
				}
				catch (Exception ex)
				{
					Console.WriteLine("Handler tcp erro");
					Console.WriteLine(ex);
				}

			} catch (Exception ex)
            {
				if (client != Client) return;//Init 换了新连接: 旧连接的接收结束, 不算断开
				Console.WriteLine("TCP Recive Erro - ");
				Console.WriteLine(ex.Message);
				IsConnected = false;
				new Task(() => ConnectedChanged.Invoke(ID, IsConnected)).Start();
			}


			
		}
	}
}
