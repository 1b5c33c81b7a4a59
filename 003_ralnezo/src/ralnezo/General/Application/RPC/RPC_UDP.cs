using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
    public class RPC_UDP: IRPCWriterReader
    {
        UdpClient udp;
        IPEndPoint remote;

        public RPC_UDP(int local, int remote) : this(new IPEndPoint(IPAddress.Any, local), new IPEndPoint(IPAddress.Any, remote))
        {

        }
        public RPC_UDP(IPEndPoint local, IPEndPoint remote)
        {
            Init(local, remote);
        }

        public event EventHandler<string> Recive;

        public void Write(string str)
        {
            var bs= Encoding.UTF8.GetBytes(str);
            udp.Send(bs, bs.Length, remote);
        }




        void Init(IPEndPoint local, IPEndPoint remote)
        {
            this.udp = new UdpClient(local);
            this.remote = remote;

            Task.Factory.StartNew(() => Reveice());
        }


        void Reveice()
        {
            IPEndPoint remotePoint = new IPEndPoint(IPAddress.Any, 555);
            while (true)
            {

                try
                {
                    byte[] bs = udp.Receive(ref remotePoint);

                    Task.Factory.StartNew(() =>
                    {
                        if (Recive != null)
                        {
                            Recive(this, Encoding.UTF8.GetString(bs));
                        }
                    });
                }
                catch { }
            }
        }
    }
}
