/*
 * Client side of a call. Send numbers each request and writes it to the transport. Unless the call
 * is 异步返回, it also parks a copy in a shared pending list and blocks on that copy's event until
 * S_recive finds the reply with the same index or the timeout passes. The counter and the pending
 * list are static, so index values are unique across all instances in the process.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
    public class RPC_Comuniaction
    {
        static int indexCount = 0;
        static List<RPC_Result> rList = new List<RPC_Result>();
        IRPCWriterReader s;

        public RPC_Comuniaction(IRPCWriterReader s)
        {

            this.s = s;
            s.Recive += S_recive;
        }
        internal string Send(string name, object[] args, InvokeType b, int timeout = 60000)
        {
            
            // Interlocked.Increment keeps indexes distinct when several threads call Send at once.
            var joinObj = JObject.FromObject(new RPC_JSON() { name = name, args = args, index= System.Threading.Interlocked.Increment(ref indexCount) });
            // ask and invoke are merged in so the server treats this message as a request and
            // knows whether to answer.
            joinObj.Merge(JObject.FromObject(new { ask = true, invoke = b }));
            var str = JsonConvert.SerializeObject(joinObj);
           
                if (b == InvokeType.异步返回)
                {
                    s.Write(str);
                    return null;
                }

                // The pending entry is parsed back from the outgoing text, so it carries the same
                // index and gets its own reciveFlag.
                var json = JsonConvert.DeserializeObject<RPC_Result>(str);

                // The entry is added before writing, so a fast reply cannot arrive before the
                // entry can be found.
                lock (rList) rList.Add(json);//多个线程同时调用, 回复在接收线程里找

                s.Write(str);
				// The timeout defaults to 60000 ms. A failed reply rethrows the server's msg as an
				// Exception.
				if (json.reciveFlag.WaitOne(timeout))
				{
					lock (rList) rList.Remove(json);
					if (json.success)
						return json.result;
					throw new Exception(json.msg);
				}
				else
                    throw new Exception("响应超时");
           
        }

        private void S_recive(object sender, string str)
        {
            // Only SEHException is caught here; a reply that fails to parse propagates to whoever
            // raised Recive.
            try
			{
				var json = JsonConvert.DeserializeObject<RPC_Result>(str);

				// Requests are skipped; only replies are matched against pending calls.
				if (json.ask == true)
					return;
				lock (rList)
				{
					// A reply is matched to its waiting call by index. A reply with no pending
					// entry, such as one arriving after a timeout, is dropped.
					var index = rList.FindIndex(o => o.index == json.index);
					if (index >= 0)
					{
						rList[index].success = json.success;
						rList[index].msg = json.msg;
						rList[index].result = json.result;
						rList[index].reciveFlag.Set();
					}
				}
			}
            catch (System.Runtime.InteropServices.SEHException ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
