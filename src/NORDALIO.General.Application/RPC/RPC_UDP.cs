/*
 * UDP transport for the RPC layer. Write sends each message as one UTF-8 datagram to a fixed
 * remote endpoint. A background task receives datagrams on the local endpoint and passes them
 * through a DataLoopRunService, which decodes the text and raises Recive. Receive errors are
 * reported through HandlerErro, and the socket is then recreated on the same local endpoint, so
 * the receive loop keeps running.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
    public class RPC_UDP : IRPCWriterReader
    {
        public bool Trace { get; set; }
        UdpClient udp;

        IPEndPoint remote;
        public RPC_UDP(int local, int remote)
        {
            Init(new IPEndPoint(IPAddress.Loopback, local), new IPEndPoint(IPAddress.Loopback, remote));
        }
        public RPC_UDP(IPEndPoint local, IPEndPoint remote)
        {
            Init(local, remote);
        }
        /// <summary>
        /// Serializes sends from several threads over the one UdpClient.
        /// </summary>
        private object locker = new object();
        public event EventHandler<string> Recive;
        public void Write(string str)
        {
            if (Trace)
            {
                Console.WriteLine($"UDP - Sen {DateTime.Now} {str}");
            }
            // Each message is one datagram, so it must fit within UDP's size limit. A send failure
            // is only logged, and a waiting caller then runs into its timeout.
            var bs = Encoding.UTF8.GetBytes(str);

            try
            {
                lock (locker)
                {
                    udp.Send(bs, bs.Length, remote);
                }
            }
            catch (Exception ex)
            {

                Console.WriteLine("UDP - send erro");
                Console.WriteLine(ex);

            }
        }
        public event EventHandler<Exception> HandlerErro;
        protected virtual void Init(IPEndPoint local, IPEndPoint remote)
        {
            udp = new UdpClient(local);
            SetUDP();
            this.remote = remote;
            // Decoding and raising Recive happen in this callback. Exceptions from decoding or
            // from any Recive handler go to HandlerErro instead of escaping.
            var loop = new DataLoopRunService<byte[]>(bs =>
            {

                try
                {
                    var str = Encoding.UTF8.GetString(bs);
                    if (Trace)
                    {

                        Console.WriteLine($"UDP - Rec {DateTime.Now} {str}");

                    }
                    Recive?.Invoke(this, str);
                }
                catch (Exception ex)
                {
                    HandlerErro?.Invoke(this, ex);
                    return;
                }

            });
            loop.Init();

            // The receive loop runs as a started Task whose loop has no exit.
            new Task(() =>
            {
                
                while (true)
                {
                    var buf= new byte[] { };
                    try
                    {
                          // The datagram's source endpoint is discarded, so writes always go to
                          // the fixed remote.
                          IPEndPoint remote = null;
                           buf =udp.Receive(ref remote);
                    }
                    catch (Exception ex)
                    {
                        // After a receive error, the socket is closed, the task pauses 10 ms and a
                        // new socket is bound to the same local endpoint.
                        HandlerErro?.Invoke(this, ex);
                        udp.Close();
                        udp.Dispose();
                        System.Threading.Thread.Sleep(10);
                        udp = new UdpClient(local);
                        SetUDP();
                        continue;
                    }                    
                    System.Threading.Thread.Sleep(1);
                    loop.Add(buf, true);
                }
            }).Start();
        }
        /// <summary>
        /// On Windows, this turns off SIO_UDP_CONNRESET, so an ICMP port-unreachable from an
        /// earlier send does not make the next Receive throw a connection reset. The setting
        /// belongs to one socket, so it is applied again after every rebuild.
        /// </summary>
        void SetUDP()
        {
            uint IOC_IN = 0x80000000;
            uint IOC_VENDOR = 0x18000000;
            uint SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;

            if (OperatingSystem.IsWindows())
            udp.Client.IOControl(unchecked((int)SIO_UDP_CONNRESET), new byte[] { Convert.ToByte(false) }, null);
        }
    }
}
