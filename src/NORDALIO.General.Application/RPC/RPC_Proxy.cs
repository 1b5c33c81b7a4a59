/*
 * DispatchProxy classes that turn each interface method call into an RPC through
 * RPC_Comuniaction.Send and convert the returned JSON into the method's return type. RPC_Proxy
 * decides whether to wait from an _Async name suffix, while RPC_Proxy2 decides from a void return
 * type. Both read an optional _T<number> in the method name as the timeout in milliseconds. Both
 * also blank out an IPEndPoint first argument and turn SEH failures and undeserializable results
 * into null.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
	public class RPC_Proxy2 : RPC_Proxy
	{
		protected override object Invoke(MethodInfo targetMethod, object[] args)
		{
			// A void method is sent as 异步返回 and is not awaited; every non-void method waits for
			// its reply.
			InvokeType b = targetMethod.ReturnType == typeof(void) ? InvokeType.异步返回 : InvokeType.同步等待;
			var m2 = timeoutSuffix.Match(targetMethod.Name);
			var ps = targetMethod.GetParameters();
			if (ps.Any() && ps[0].ParameterType == typeof(System.Net.IPEndPoint))
			{
				args[0] = null;
			}
			string str;
			if (!m2.Success)
			{
				try
				{
					str = Comunication.Send(targetMethod.Name, args, b);
				}
				catch (SEHException ex)
				{
					Console.WriteLine(ex);
					str = null;
				}
			}
			else
			{
				try
				{
					str = Comunication.Send(targetMethod.Name, args, b, int.Parse(m2.Groups[1].Value));
				}
				catch (SEHException ex)
				{
					Console.WriteLine(ex);
					str = null;
				}
			}
			object t;
			if (targetMethod.ReturnType != typeof(void))
			{
				try
				{
					t = JsonConvert.DeserializeObject(str, targetMethod.ReturnType);
				}
				catch
				{
					t = null;

				}
			}
			else
			{
				return null;
			}
			return t;
		}
	}
    public class RPC_Proxy : DispatchProxy
    {
        /// <summary>
        /// _T followed by digits may appear anywhere in the name: GetData_T5000 waits up to 5000
        /// ms. The full name, suffix included, is sent, so the server's method must carry the same
        /// name.
        /// </summary>
        protected Regex timeoutSuffix = new Regex(@"_T(\d+)");
        /// <summary>
        /// _Async counts only at the very end of the method name.
        /// </summary>
        protected Regex asyncSuffix = new Regex(@"_Async$");
        /// <summary>
        /// Assigned by CreatClient; it must be set before any call goes through the proxy.
        /// </summary>
        internal RPC_Comuniaction Comunication;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            InvokeType b = asyncSuffix.Match(targetMethod.Name).Success ? InvokeType.异步返回 : InvokeType.同步等待;

            var m2 = timeoutSuffix.Match(targetMethod.Name);
            var ps = targetMethod.GetParameters();
            if (ps.Any() && ps[0].ParameterType == typeof(System.Net.IPEndPoint))
            {
                // This overwrites the caller's own args array.
                args[0] = null;
            }
            string str;
            if (!m2.Success)
            {
                // Only SEHException from Send is caught here. Timeouts and server-reported
                // failures reach the caller as ordinary exceptions.
                try
                {
                    str = Comunication.Send(targetMethod.Name, args, b);
                }
                catch (SEHException ex)
                {
                    Console.WriteLine(ex);
                    str = null;
                }

            }
            else
            {
                try
                {
                    str = Comunication.Send(targetMethod.Name, args, b, int.Parse(m2.Groups[1].Value));
                }
                catch (SEHException ex)
                {
                    Console.WriteLine(ex);
                    str = null;
                }

            }
            object t;
            if (targetMethod.ReturnType != typeof(void))
            {
                try
                {
                    // Any deserialization failure yields null. With 异步返回, Send returns null, so a
                    // non-void _Async method always gets null here.
                    t = JsonConvert.DeserializeObject(str, targetMethod.ReturnType);
                }
                catch
                {
                    t = null;

                }
            }
            else
            {
                return null;
            }
            return t;
        }
    }
}
