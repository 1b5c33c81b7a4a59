/*
 * Variant of RPCUtil whose clients use RPC_Proxy2, which decides whether to wait from the method's
 * return type instead of its name.
 */
using System.Reflection;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
    public class RPCUtil2 : RPCUtil
    {
		public override T CreatClient<T>(IRPCWriterReader s)
		{
			T t = DispatchProxy.Create<T, RPC_Proxy2>();
			(t as RPC_Proxy).Comunication = new RPC_Comuniaction(s);

			return t;
		}
	}
}
