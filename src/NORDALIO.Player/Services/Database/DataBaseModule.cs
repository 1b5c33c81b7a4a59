using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.Database
{
    /// <summary>
    /// 本地数据库; 文件位置 app.json nordalio2:db (默认 DBHelper.DefaultPath)
    /// </summary>
    public class DataBaseModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            var path = context.Services.GetConfiguration()["nordalio2:db"];
            context.Services.AddSingleton(sp => new DBHelper(path));
        }
    }
}
