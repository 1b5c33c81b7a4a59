using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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

        private void S_recive(object sender, string str)
        {
            var r = JsonUtil.ToJsonObject<RPC_Result>(str);

            switch (r.invoke)
            {
                case InvokeType.Sync:
                    {
                        var w= rList.FirstOrDefault(k=>k.msg==r.msg&&k.index==r.index);
                        if (w != null)
                        {
                            w.result = r.result;
                            w.reciveFlag.Set();
                            rList.Remove(w);
                        }
                    }
                    break;

            }
        }

        internal string Send(string name,object[] args, InvokeType b,int timeout = 60000)
        {
            if (b==InvokeType.Sync)
            {
                var w = new RPC_Result();
                w.reciveFlag = new AutoResetEvent(false);
                w.msg = name;
                w.index = ++indexCount;
                w.invoke = b;
                rList.Add(w);

                {
                    var str = JsonUtil.CreatJson(new RPC_JSON { name = name, args = args, index = indexCount });

                    s.Write(str);
                }

                bool flag=  w.reciveFlag.WaitOne(timeout);

                if (flag)
                {
                    return w.result;
                }
                else
                {
                    rList.Remove(w);
                    throw new TimeoutException();
                }
            }
            else
            {
                s.Write(JsonUtil.CreatJson(new RPC_JSON { name = name, args = args, index = indexCount }));
            }

            return null;
        }
    }
}
