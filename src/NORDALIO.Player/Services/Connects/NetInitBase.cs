using Newtonsoft.Json;

namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 启动主机, 把每个从机数据包交给 server 中与命令同名的方法.
	/// 参数: 第一个 = 内容 (string 原样, 其他类型由 JSON 转换), MachineName = 发送的从机, 其余 = OtherData
	/// </summary>
	public class NetInitBase<TServer>
	{
		protected readonly Host host;
		protected readonly TServer server;

		public NetInitBase(Host host, TServer server)
		{
			this.host = host;
			this.server = server;
		}

		public virtual bool Init()
		{
			host.RecivePackge += Host_RecivePackge;
			return host.Init();
		}

		protected virtual void Host_RecivePackge(object sender, BaseEventArg<EAppCmd> e)
		{
			var method = typeof(TServer).GetMethod(e.Cmd.ToString());
			if (method == null)
				return;
			try
			{
				var ps = method.GetParameters();
				var args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					var t = ps[i].ParameterType;
					if (t == typeof(MachineName))
						args[i] = sender as MachineName;
					else if (i == 0)
						args[i] = t == typeof(string) ? e.StrData : JsonConvert.DeserializeObject(e.StrData ?? "", t);
					else
						args[i] = e.OtherData;
				}
				method.Invoke(server, args);
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Handle [{sender}] [{e.Cmd}] erro - {ex.InnerException ?? ex}");
			}
		}
	}
}
