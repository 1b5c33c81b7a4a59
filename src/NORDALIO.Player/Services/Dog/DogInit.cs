using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NORDALIO.Player._U3D;
using NORDALIO.Player.Services.Database;
using NORDALIO.Security.Utils;
using Volo.Abp.EventBus.Local;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.Dog
{
    public class DogModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<DogInit>();
        }
    }

    /// <summary>
    /// 授权检查: 数据库里的 加密SN 必须是本机的机器码 (见 _Config/AuthKey).
    /// 不通过时显示提示 (LoadingShowEvent) 并抛出异常, 主状态机停在 AfterInit
    /// </summary>
    public class DogInit
    {
        private readonly DBHelper db;
        private readonly ILocalEventBus bus;
        private readonly ILogger<DogInit> log;

        public DogInit(DBHelper db, ILocalEventBus bus, ILogger<DogInit> log)
        {
            this.db = db;
            this.bus = bus;
            this.log = log;
        }

        public void Init()
        {
            var sn = db.GetVal("加密SN");
            if (!string.IsNullOrEmpty(sn) && DogSNHelper.CheckSN_Normal(sn, s => log.LogInformation(s)))
            {
                return;
            }
            var msg = "auth failt";
            log.LogCritical(msg);
            bus.PublishAsync(new LoadingShowEvent { Message = msg }, false).Wait();
            throw new Exception(msg);
        }
    }
}
