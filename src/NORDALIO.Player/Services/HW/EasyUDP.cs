/*
 * Two UDP transports implement IHardWareWriter. Each binds a UdpClient to Local in InitComponent,
 * raises Recive with the payload of every datagram it receives, and sends Write data to Remote.
 * EasyUDP receives through a chain of BeginReceive callbacks on its one bound client. EasyUDP_U3d
 * runs a blocking receive loop on a background task and sends from a second, unbound client.
 * InitComponent must run before anything is received, and for EasyUDP also before Write can send.
 */
namespace NORDALIO.Player.Services.HW
{
    using System;
    using System.Net;
    using System.Net.Sockets;

    public class EasyUDP : IHardWareWriter
    {
        public event EventHandler<byte[]> Recive;
        /// <summary>
        /// Completes one pending receive and hands the payload to Recive, then arms the next
        /// BeginReceive, so receiving goes on after a failed read or a throwing handler; if
        /// re-arming throws, no further datagrams are raised.
        /// </summary>
        protected virtual void ReciveService(IAsyncResult ar)
        {

            try
            {
                // EndReceive overwrites point with the sender's address, which is not passed on to
                // handlers.
                IPEndPoint point = null;
                var bytes = udp.EndReceive(ar, ref point);
                Recive?.Invoke(this, bytes);
            }
            catch (Exception ex)
            {
            }

            try
            {
                udp.BeginReceive(ReciveService, udp);
            }
            catch
            {

            }
        }

        bool isInit = false;
        UdpClient udp;

        /// <summary>
        /// Runs once: isInit is set before binding and cleared again if the UdpClient constructor
        /// throws, so a later call can retry. Local defaults to loopback port 0, which lets the OS
        /// choose a free port.
        /// </summary>
        public void InitComponent()
        {
            if (isInit)
            {
                return;
            }
            isInit = true;
            try
            {
                udp = new UdpClient(Local);
            }
            catch
            {
                isInit = false;
                return;
            }
            udp.BeginReceive(ReciveService, udp);
        }
        ~EasyUDP()
        {
            try
            {
                udp?.Close();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Sends count bytes from the start of bytes to Remote through the bound client, so nothing
        /// goes out before InitComponent has created udp; every exception is swallowed.
        /// </summary>
        public void Write(byte[] bytes, int offset, int count)
        {
            try
            {
                udp.Send(bytes, count, Remote);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// UDP本体
        /// </summary>
        public System.Net.IPEndPoint Local { get; set; } = new IPEndPoint(IPAddress.Loopback, 0);

        /// <summary>
        /// 远程地址
        /// </summary>
        public System.Net.IPEndPoint Remote { get; set; }
    }


    public class EasyUDP_U3d : IHardWareWriter
    {
        public event EventHandler<byte[]> Recive;
        protected virtual void ReciveService(IAsyncResult ar)
        {

            try
            {
                IPEndPoint point = null;
                var bytes = udp.EndReceive(ar, ref point);
                Recive?.Invoke(this, bytes);
            }
            catch (Exception ex)
            {
            }

            try
            {
                udp.BeginReceive(ReciveService, udp);
            }
            catch
            {

            }
        }

        bool isInit = false;
        UdpClient udp;

        public void InitComponent()
        {
            if (isInit)
            {
                return;
            }
            isInit = true;
            try
            {
                udp = new UdpClient(Local);
            }
            catch
            {
                isInit = false;
                return;
            }

            // The task loops forever on a blocking Receive. When Receive throws, the socket is
            // closed and a new client is bound to Local, and Recive is still raised for that pass
            // with bytes left null.
            new System.Threading.Tasks.Task(() =>
            {
                IPEndPoint point = new IPEndPoint(IPAddress.Loopback, 0);
                while (true)
                {
                    byte[] bytes = null;
                    try
                    {
                        bytes = udp.Receive(ref point);
                    }
                    catch
                    {
                        udp.Client.Close();
                        udp.Client.Dispose();
                        try
                        {
                            udp = new UdpClient(Local);
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        Recive?.Invoke(this, bytes);
                    }
                    catch
                    {
                    }
                }

            }).Start();
        }
        ~EasyUDP_U3d()
        {
            try
            {
                udp?.Close();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Created with the object, so Write can send before InitComponent and sends from an
        /// OS-chosen port rather than from Local.
        /// </summary>
        UdpClient udpsender = new UdpClient();
        public void Write(byte[] bytes, int offset, int count)
        {
            try
            {
                udpsender.Send(bytes, count, Remote);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// UDP本体
        /// </summary>
        public System.Net.IPEndPoint Local { get; set; } = new IPEndPoint(IPAddress.Loopback, 0);

        /// <summary>
        /// 远程地址
        /// </summary>
        public System.Net.IPEndPoint Remote { get; set; }
    }
}
