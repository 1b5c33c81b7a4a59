/*
 * Registers the game services in the ABP module system after DataBaseModule, with GameInit,
 * LocalUSBGameUpdate and GamePriceInptOutputHelper as application-wide singletons. Unlike
 * GameModule, it registers no UIGameConfigSettingHandler and runs nothing at application
 * initialization.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.Games
{
    [DependsOn(typeof(DataBaseModule))]
    public class GameModuleV2 : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<GameInit>();
            context.Services.AddSingleton<LocalUSBGameUpdate>();
            context.Services.AddSingleton<GamePriceInptOutputHelper>();
        }

        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            
        }
    }
}
