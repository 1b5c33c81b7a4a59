using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
    public class RPCUtil_Net45 : IRPCUtil
    {

        public T CreatClient<T>(IRPCWriterReader s)
        {
            return CreatClient45<T>(s);
        }

        public T CreatClient45<T>(IRPCWriterReader s)
        {

            Console.WriteLine(typeof(T).FullName);
#pragma warning disable 618
            var proxy = new RCP_Proxy2<T>();
#pragma warning restore 618
            proxy.Comunication = new RPC_Comuniaction(s);
            var server = (T)proxy.GetTransparentProxy();

            return server;
        }

        public void CreatServer<T>(IRPCWriterReader sender, Func<T> sold)
        {
            var methoes = typeof(T).GetMethods();

            sender.Recive += (s, e) =>
            {

                try
                {
                    var d=JsonUtil.ToJsonObject<RPC_JSON>(e);
                    var r = methoes.FirstOrDefault(o => o.Name == d.name);

                    if (r==null)
                    {
                        return;
                    }

                    var ts = r.GetParameters();
                    var os = d.args.Select((o, i) => JsonUtil.ToJsonObject(o, ts[i].ParameterType)).ToArray();
                    var so = r.Invoke(sold(), os);

                    var f = new RPC_Result { msg = d.name, result = JsonUtil.CreatJson(so), index = d.index };
                    sender.Write(JsonUtil.CreatJson(f));

                }
                catch (Exception msg)
                {

#if DEBUG
                    Console.WriteLine(msg);
#endif

                }

            };
        }
    }
}
