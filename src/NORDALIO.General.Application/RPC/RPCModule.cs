/*
 * ABP module that registers RPCUtil as a transient service under its own concrete type, not under
 * IRPCUtil.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;
using NORDALIO.General.Share;


namespace NORDALIO.General.Application.RPC
{
	public class RPCModule : AbpModule
	{
		public override void ConfigureServices(ServiceConfigurationContext context)
		{
			context.Services.AddTransient<RPCUtil, RPCUtil>();
		}

	}
}
