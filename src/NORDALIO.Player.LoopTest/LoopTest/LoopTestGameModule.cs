/*
 * Registers GameInit as one shared instance on top of the database module, so the state machine
 * and every other consumer see the same game list.
 */
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Games;

using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.LoopTest
{
    [DependsOn(typeof(NORDALIO.Player.Services.Database.DataBaseModule))]
    public class LoopTestGameModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<GameInit>();
        }
    }
}
