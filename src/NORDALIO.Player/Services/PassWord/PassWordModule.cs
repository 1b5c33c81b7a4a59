/*
 * Registers the password service and its UI handler as single shared instances. Once the
 * application starts, it calls the handler's Init so the handler's UI event subscriptions are in
 * place.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.PassWord
{
    public class PassWordModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<PassWordService>();
            context.Services.AddSingleton<PassWordUIHanlder>();
        }

        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            context.ServiceProvider.GetRequiredService<PassWordUIHanlder>().Init();
        }
    }
}
