/*
 * Forwards payment calls over a UDP RPC channel instead of a local port. ReadyPay and StopPay call
 * the IMDBRpcClient proxy, and the same object is registered as the IMDBRpcServer, so a
 * ServerPayOver call raises PayOver. Init must run before ReadyPay or StopPay, since client is set
 * only there.
 */
using System;
using NORDALIO.General.Application.RPC;
using NORDALIO.Mdb.Card;

namespace NORDALIO.Player.Services.HW.MDB
{
    public class MDBHandler3 : IMDBHandler, IMDBRpcServer
    {
        public event EventHandler PayOver;
        RPC_UDP udp;
        IMDBRpcClient client;
        private IMDBRpcServer AsServer()
        {
            return this;
        }
        public void Init()
        {
            RPCUtil2 rpc = new RPCUtil2();
            udp = new RPC_UDP(19211, 19210);
            client = rpc.CreatClient<IMDBRpcClient>(udp);
            // The factory hands back this instance, so incoming server calls reach this object's
            // event.
            rpc.CreatServer<IMDBRpcServer>(udp, () => { return this; });
        }
        /// <summary>
        /// 准备支付
        /// </summary>
        /// <param name="total"></param>
        public void ReadyPay(decimal total)
        {
            Console.WriteLine($"MDB ready to pay {total}");
            client.ReadyPay(total);
        }
        /// <summary>
        /// 取消付款
        /// </summary>
        public void StopPay()
        {
           client.StopPay();
        }

        public void ServerPayOver()
        {
            PayOver?.Invoke(this, EventArgs.Empty);
        }

        public void ServerPayErro()
        {
            
        }
    }
}
