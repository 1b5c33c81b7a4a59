/*
 * Registers the host, the network initializer and the receive server as singletons, after the
 * options module has been configured.
 */
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player._Config;

using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.LoopTest
{
    [DependsOn(typeof(OptionsModule))]
    public class LoopTestNetModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {

            context.Services.AddSingleton<Host>();
            context.Services.AddSingleton<LoopTestNetInit>();
            context.Services.AddSingleton<LoopTestNetReciveServer>();
        }
    }
}
