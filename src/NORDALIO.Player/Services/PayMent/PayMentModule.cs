/*
 * Wires up the coin-and-cash payment flow. It registers the WeChat Pay library services from
 * configuration, plus the payment worker, handler, WeChat and card servers and config service as
 * singletons, so PayMentHandler and PayMentWorker share one balance. At startup it schedules the
 * worker and initializes the config service.
 */
using Microsoft.Extensions.DependencyInjection;
using Senparc.Weixin.RegisterServices;
using Volo.Abp;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.Modularity;
using NORDALIO.Player.Services.PayMent;

namespace NORDALIO.Player.Services.PayMent
{
    internal class PayMentModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSenparcWeixinServices(context.Services.GetConfiguration());
            context.Services.AddSingleton<PayMentWorker>();
            context.Services.AddSingleton<PayMentHandler>();
            context.Services.AddSingleton<WXPaymentServer>();
            context.Services.AddSingleton<WxPayMent>();
            context.Services.AddSingleton<PayConfigService>();
            context.Services.AddSingleton<CardPayServer>();
        }

        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            context.AddBackgroundWorkerAsync<PayMentWorker>();
            context.ServiceProvider.GetRequiredService<PayConfigService>().Init();
        }
    }
}
