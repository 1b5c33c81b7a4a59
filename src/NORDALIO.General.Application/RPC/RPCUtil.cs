/*
 * Sets up both ends of a JSON RPC over an IRPCWriterReader transport. CreatClient wraps the
 * transport in a DispatchProxy whose method calls become request messages. CreatServer subscribes
 * to the transport's Recive event, decodes each request and invokes the named method on an object
 * from the factory. For calls marked 同步等待, it writes the same message back with ask cleared and
 * the result or error filled in.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
    public class RPCUtil : IRPCUtil
    {
        public virtual T CreatClient<T>(IRPCWriterReader s)
        {
            // The proxy needs Comunication set before its first call. Each client gets its own
            // RPC_Comuniaction, which subscribes to the transport's Recive event.
            T t = DispatchProxy.Create<T, RPC_Proxy>();
            (t as RPC_Proxy).Comunication = new RPC_Comuniaction(s);

            return t;
        }
        public void CreatServer<T>(IRPCWriterReader sender, Func<T> factory)
        {
            sender.Recive += (s, e) =>
            {
                RPC_Result r = null;
                try
                {
                    r = JsonConvert.DeserializeObject<RPC_Result>(e);
                    // Only requests (ask true) are served. Replies arriving on the same transport
                    // are ignored, and text that fails to parse is dropped without any reply.
                    if (r.ask == false)
                        return;
                    // The request object itself becomes the reply. Clearing ask lets the client's
                    // S_recive accept it, and the unchanged index pairs it with the waiting call.
                    r.ask = false;
                }
                catch
                {
                    return;
                }

                try
                {
                    // A new target is taken from the factory for every request.
                    T t = factory.Invoke();
                    // Methods are looked up by name only, so an overloaded name makes GetMethod
                    // throw, and the caller receives a failure carrying that message.
                    var method = typeof(T).GetMethod(r.name);
                    var ts = method.GetParameters();
                    // Each argument is serialized again and deserialized to the parameter's
                    // declared type, because Json.NET fills the object[] args with JTokens or
                    // primitives. When the first parameter is an IPEndPoint, the event's sender is
                    // passed instead, but only if that sender is an IPEndPoint; otherwise the sent
                    // value is deserialized.
                    var objs = r.args.Select(o => JsonConvert.SerializeObject(o))
                        .Select((o, i) =>
                       {
                           if (i == 0 && ts[0].ParameterType == typeof(IPEndPoint))
                           {
                               if (s is IPEndPoint p)
                                   return p;
                           }
                           return JsonConvert.DeserializeObject(o, ts[i].ParameterType);
                       });
                    var ret = method.Invoke(t, objs.ToArray());
                    // A null return travels as a null result. Any other return value is sent as a
                    // JSON string nested inside the reply's JSON.
                    if (ret == null)
                        r.result = null;
                    else
                        r.result = JsonConvert.SerializeObject(ret);
                    r.success = true;
                }
                catch (SEHException ex)
                {
                    Console.WriteLine("Prox erro seh");
                    Console.WriteLine(ex.ToString());
                    r.success = false;
                    r.msg = ex.Message;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Prox erro");

                    Console.WriteLine(ex);
                    r.msg = ex.Message;
                    r.success = false;
                }

                // Only 同步等待 calls get a reply. Other calls run for their side effects, and the
                // client does not wait for them.
                if (r.invoke == InvokeType.同步等待)
                {
                    try
                    {
                        var str = JsonConvert.SerializeObject(r);
                        sender.Write(str);
                    }
                    catch (SEHException ex)
                    {
                        Console.WriteLine("Prox erro seh invoke");
                        Console.WriteLine(ex.ToString());
                    }
                }
            };
        }
    }
}
