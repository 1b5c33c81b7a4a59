/*
 * Configures networking from the nordalio2:net configuration section and makes Host2 the only host
 * instance.
 */
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player._Config;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player.Services.Options;

using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.LoopTest
{
    [DependsOn(typeof(OptionsModule))]
    public class LoopTestNetModule2:AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.Configure<NetConfig>(context.Services.GetConfiguration().GetSection("nordalio2").GetSection("net"));
            context.Services.AddSingleton<Host2>();
            // The transient factory just looks up the Host2 singleton, so every consumer
            // requesting Host gets that same object.
            context.Services.AddTransient<Host>(o =>
            {
                return o.GetRequiredService<Host2>();
            });
            context.Services.AddSingleton<LoopTestNetInit>();
            context.Services.AddSingleton<LoopTestNetReciveServer>();
          
           
        }
    }
}
