using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player._Config;
using NORDALIO.Player.Services.Options;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 从机网络: Host
	/// </summary>
	[DependsOn(typeof(OptionsModule))]
	public class NetModule : AbpModule
	{
		public override void ConfigureServices(ServiceConfigurationContext context)
		{
			context.Services.Configure<NetConfig>(context.Services.GetConfiguration().GetSection("nordalio2").GetSection("net"));
			context.Services.AddSingleton<Host>();
			context.Services.AddSingleton<NetInit>();
			context.Services.AddSingleton<NetReciveServer>();
		}
	}

	/// <summary>
	/// 从机网络: Host2 (无网络监视)
	/// </summary>
	[DependsOn(typeof(OptionsModule))]
	public class NetModule2 : AbpModule
	{
		public override void ConfigureServices(ServiceConfigurationContext context)
		{
			context.Services.Configure<NetConfig>(context.Services.GetConfiguration().GetSection("nordalio2").GetSection("net"));
			context.Services.AddSingleton<Host2>();
			context.Services.AddTransient<Host>(o => o.GetRequiredService<Host2>());
			context.Services.AddSingleton<NetInit>();
			context.Services.AddSingleton<NetReciveServer>();
		}
	}
}
