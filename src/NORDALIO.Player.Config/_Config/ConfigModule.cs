/*
 * ABP module that registers the configuration window and its view models as singletons, so
 * ConfigVM and the window share one instance of each child view model. Its DependsOn list brings
 * in OptionsModule, which binds the option classes these view models read.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;
using NORDALIO.General.Application;
namespace NORDALIO.Player._Config
{
    [DependsOn(typeof(OptionsModule))]
    [DependsOn(typeof(AbpEventBusModule))]
    [DependsOn(typeof(ConfigHandlerModule))]
    public class ConfigModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<Window_Config>();

            context.Services.AddSingleton<ConfigVM>();
            context.Services.AddSingleton<NormalVM>();
            context.Services.AddSingleton<TestVM>();
            context.Services.AddSingleton<HWVM>();
            
            context.Services.AddSingleton<CastScreenVM>();
        }
    }
}
