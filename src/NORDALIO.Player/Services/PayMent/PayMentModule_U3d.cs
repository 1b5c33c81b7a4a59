/*
 * Registers the services for the U3D payment flow: the WeChat Pay library services,
 * PayMentHandler_U3d and the shared WeChat and card servers. At startup it schedules
 * PayMentWorker_U3d, which only loads the WeChat Pay settings.
 */
using Microsoft.Extensions.DependencyInjection;
using Senparc.Weixin.RegisterServices;
using Volo.Abp;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.PayMent
{
    
    public class PayMentModule_U3d:AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSenparcWeixinServices(context.Services.GetConfiguration());
            context.Services.AddSingleton<PayMentHandler_U3d>();
            context.Services.AddSingleton<WXPaymentServer>();
            context.Services.AddSingleton<WxPayMent>();
            context.Services.AddSingleton<CardPayServer>();
        }

        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            context.AddBackgroundWorkerAsync<PayMentWorker_U3d>();
        }
    }
}
