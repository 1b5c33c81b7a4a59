/*
 * Registers ReplayInfoService and its options exactly as ReplayModule does, but without
 * ReportUIHanlder or any initialisation step.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services
{
    public class ReplayModuleV2 : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<ReplayInfoService>();

            context.Services.Configure<ReplayInfoOptions>(
                            context.Services.GetConfiguration()
                            .GetSection("nordalio2")
                            .GetSection("replay")
                        );
        }
    }
}
