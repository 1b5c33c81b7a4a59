/*
 * Turns incoming UDP RPC calls into payment start and stop events, and gives a proxy for calling
 * the other side. MDBService opens one RPC_UDP channel on two ports and uses it for both ends. On
 * that channel it hosts a single MDBRpcReciver that raises the events, and builds an IMDBRpcServer
 * client stored in sender. All setup happens in the constructor.
 */
using MDBHW.V1;
using System;
using NORDALIO.Mdb.Card;

namespace MDBService
{
    public class MDBRpcReciver : IMDBRpcClient
    {
        public event EventHandler<decimal> StartPayEvent;
        public event EventHandler StopPayEvent;

        public void ReadyPay(decimal money)
        {
            // The check avoids a NullReferenceException when a call arrives before any handler is
            // attached.
            if (StartPayEvent!=null)
            {
                StartPayEvent(this,money);
            }
        }

        public void StopPay()
        {
            if (StopPayEvent!=null)
            {
                StopPayEvent(this, new EventArgs());
            }
        }
    }


    public class MDBService
    {
        NORDALIO.General.Application.RPC.RPC_UDP udp;
        
        public IMDBRpcServer sender;
        public MDBRpcReciver receiver;

        public MDBService()
        {
            udp = new NORDALIO.General.Application.RPC.RPC_UDP( 19210,19211);

            receiver = CreatServer();
            sender = CreatClient();
        }

        public void Init()
        {

        }


        MDBRpcReciver CreatServer()
        {
            var u= new NORDALIO.General.Application.RPC.RPCUtil_Net45();
            var r = new MDBRpcReciver();
            // The factory always returns the same r, so calls reach the instance whose events
            // callers subscribe to.
            u.CreatServer<MDBRpcReciver>(udp, () => r);
            

            return r;
        }

        IMDBRpcServer CreatClient()
        {
            return new NORDALIO.General.Application.RPC.RPCUtil_Net45().CreatClient<IMDBRpcServer>(udp);
        }
    }
}
