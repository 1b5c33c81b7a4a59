/*
 * Binds each option class to its section of the app configuration: NormalConfig to "nordalio2",
 * and HWConfig, DebugConfig and CastConfig to its "hw", "debug" and "cast" subsections. The view
 * models read these through IOptions, which keeps the values as they were first read.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player._Config
{
    public class OptionsModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.Configure<NormalConfig>(context.Services.GetConfiguration().GetSection("nordalio2"));

            context.Services.Configure<HWConfig>(context.Services.GetConfiguration().GetSection("nordalio2").GetSection("hw"));

            context.Services.Configure<DebugConfig>(context.Services.GetConfiguration().GetSection("nordalio2").GetSection("debug"));

            context.Services.Configure<CastConfig>(context.Services.GetConfiguration().GetSection("nordalio2").GetSection("cast"));
        }
    }
}
