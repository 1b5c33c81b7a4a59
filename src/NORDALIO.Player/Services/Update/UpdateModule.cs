/*
 * ABP module that registers UpdateWorker, UpdateService and RPCUtil (as IRPCUtil) as singletons,
 * so UpdateWorker receives the same UpdateService instance that it serves over RPC.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;
using NORDALIO.General.Application.RPC;
using NORDALIO.General.Share;

namespace NORDALIO.Player.Services.Update
{
    public class UpdateModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<UpdateWorker>();
            context.Services.AddSingleton<UpdateService>();
            context.Services.AddSingleton<IRPCUtil, RPCUtil>();
        }
    }
}
