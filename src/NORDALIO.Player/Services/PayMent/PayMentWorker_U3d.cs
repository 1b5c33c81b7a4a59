/*
 * Runs once, ten seconds after it is built, as a Quartz job that copies the WeChat Pay app id,
 * merchant number and key from the database into the shared WxPayMent instance. If any of the
 * three is empty (the key also when it is only whitespace), the configuration WxPayMent already
 * holds is kept.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Quartz;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using NORDALIO.Player._U3D;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player.Services.PayMent
{
    public class PayMentWorker_U3d : QuartzBackgroundWorkerBase
    {
        readonly ILocalEventBus bus;
        readonly ILogger<PayMentWorker_U3d> log;
        readonly IOptionsMonitor<NormalConfig> op;
        readonly WxPayMent wxinstance;
        readonly UIRpcClientAdapter ui;
        readonly DBHelper db;
        readonly CardPayServer cardpay;
        readonly WXPaymentServer wx;


        public PayMentWorker_U3d(DBHelper db, WxPayMent wxinstance)
        {
            JobDetail = JobBuilder.Create<PayMentWorker_U3d>().Build();
            // StartAt with no schedule gives a single firing, so the settings are read once per
            // application run. Later changes in the database are not picked up by this job.
            Trigger = TriggerBuilder.Create().StartAt(DateTimeOffset.Now.AddSeconds(10)).Build();
            this.db = db;
            this.wxinstance = wxinstance;
        }

        public override async Task Execute(IJobExecutionContext context)
        {
            WxPayMent.ConfigDto c = new WxPayMent.ConfigDto();
            c.appid = db.GetVal("微信公众号");
            c.key = db.GetVal("商户号密匙");
            c.mchid = db.GetVal("微信商户号");
            if (!string.IsNullOrEmpty(c.appid) && !string.IsNullOrWhiteSpace(c.key) && !string.IsNullOrEmpty(c.mchid))
            {
                wxinstance.Init(c);
            }
        }
    }
}
