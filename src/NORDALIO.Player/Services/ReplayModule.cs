/*
 * ABP module that registers ReplayInfoService and ReportUIHanlder as singletons, binds
 * ReplayInfoOptions to the nordalio2:replay configuration section, and initialises ReportUIHanlder
 * once the application starts.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using NORDALIO.Player.Services.PlayReports;

namespace NORDALIO.Player.Services
{
    public class ReplayModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<ReplayInfoService>();
            context.Services.AddSingleton<ReportUIHanlder>();

            context.Services.Configure<ReplayInfoOptions>(
                            context.Services.GetConfiguration()
                            .GetSection("nordalio2")
                            .GetSection("replay")
                        );
        }

        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            // Runs after service registration is complete, so the singleton can be resolved here.
            context.ServiceProvider.GetRequiredService<ReportUIHanlder>().Init();
        }
    }
}
