/*
 * ABP module that registers ConfigEventHandler as a transient service, so each resolution gets a
 * new instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace NORDALIO.General.Application
{
    public class ConfigHandlerModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddTransient<ConfigEventHandler>();
        }
    }
}
