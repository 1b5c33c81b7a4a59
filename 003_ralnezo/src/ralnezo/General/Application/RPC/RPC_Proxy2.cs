using System;
using System.Net.Mime;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Services;
using System.Text.RegularExpressions;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
    public  class RCP_Proxy2<T>:RealProxy
    {
        Regex r1 = new Regex("set_[\\S]*");
        Regex r2 = new Regex("get_[\\S]*");
        internal RPC_Comuniaction Comunication;

        public override IMessage Invoke(IMessage msg)
        {

            if (msg is IConstructionCallMessage)
            {
                IConstructionCallMessage ctorMsg = msg as IConstructionCallMessage;
                IConstructionReturnMessage ctorReturn = EnterpriseServicesHelper.CreateConstructionReturnMessage(ctorMsg, this.GetTransparentProxy() as MarshalByRefObject);

                return ctorReturn;
                
            }

            if (msg is IMethodCallMessage)
            {
                var method = (msg as IMethodCallMessage).MethodBase.Name;

                while (true)
                {
                    if (r1.IsMatch(method) || r2.IsMatch(method))
                    {
                        method = method.Substring(4);

                        continue;
                    }

                    break;
                }


                var ss = this.Comunication.Send(method, (msg as IMethodCallMessage).Args, InvokeType.Sync);

                var os=((msg as IMethodCallMessage).MethodBase as System.Reflection.MethodInfo).ReturnType;

                var result = JsonUtil.ToJsonObject(ss, os);

                return new ReturnMessage(result, null, 0, null,(IMethodCallMessage)msg);

            }

            return null;
        }
    }
}
