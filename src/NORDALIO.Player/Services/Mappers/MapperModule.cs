/*
 * Adds this assembly's AutoMapper profiles to ABP's mapper options once the ABP AutoMapper module
 * is configured.
 */
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.Mappers
{
    [DependsOn(typeof(AbpAutoMapperModule))]
    internal class MapperModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            Configure<AbpAutoMapperOptions>(op =>
            {
                // Passing false skips configuration validation, so unmapped destination members do
                // not fail startup.
                op.AddMaps<MapperModule>(false);
            });
        }
    }
}
