/*
 * A Quartz background worker that, about one minute after it is constructed, connects the version
 * UI to the update service and starts that service. The trigger has a start time and no schedule,
 * so Execute runs once. Execute subscribes to the UI server's tab and update events, then starts
 * initialization on a separate task without awaiting it, so Execute returns before Init finishes.
 */
using Newtonsoft.Json.Linq;

using Quartz;


using Volo.Abp.BackgroundWorkers.Quartz;

using NORDALIO.General.Domain;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Update;

namespace NORDALIO.Player
{
    public class VerWorker : QuartzBackgroundWorkerBase
    {
        private const NORDALIO.Player.Services.Update.EVerState VER_STYLE = NORDALIO.Player.Services.Update.EVerState.Beta;
        private readonly IUI_Client_Ver ui;
        private readonly UpdateWorker work;
        private readonly UpdateService server;
        private readonly IUI_Server_Ver uiServer;

        public VerWorker(IUI_Client_Ver ui, UpdateWorker work, UpdateService server, IUI_Server_Ver uiServer)
        {
            this.JobDetail = JobBuilder.Create<VerWorker>().Build();
            this.Trigger = TriggerBuilder.Create().StartAt(DateTimeOffset.Now.AddMinutes(1)).Build();
            this.ui = ui;
            this.work = work;
            this.server = server;
            this.uiServer = uiServer;
        }

        public override async Task Execute(IJobExecutionContext context)
        {
            uiServer.TabChanged += (s, e) =>
            {
                if (e == ETabName.Update)
                {
                    var last = VerHelper.GetUpdateLogVer();
                    ui.SetVerInfo($"Local Ver : {last}{Environment.NewLine}Server Ver : {server.VerStr}");
                   try
                    {
                        // Enables updating only when the local version number is below the
                        // server's; a version string that VerName cannot parse throws, is
                        // swallowed, and leaves the enabled state unchanged.
                        ui.SetVerEnable(new VerName(last).VerInt < new VerName(server.VerStr).VerInt);
                    } catch { }
                }
            };
            uiServer.Update += (s, e) =>
            {
                server.Update();
            };


            new Task(() =>
            {
                server.Init(VER_STYLE);
                work.Init();
            }).Start();


        }
    }
}
