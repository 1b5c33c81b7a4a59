/*
 * Wires up the player's services inside an ABP module, with the DependsOn attributes pulling in
 * the feature modules it builds on. Several interfaces are registered as factories that resolve
 * one concrete singleton, so UIRPC_Client, UIRPC_Server and StateService are each shared across
 * their interfaces. Quartz auto-registration is turned off, so background workers run only when
 * added explicitly. At startup, Test.Start is awaited first, and only then are MainWorker and
 * VerWorker added.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.General.Application;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Dog;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.EMail;
using NORDALIO.Player.Services.GameHandlers;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Mappers;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.Player.Services.Share;
using NORDALIO.Player.Services.Update;
using NORDALIO.Player.Services.Utils;
using Volo.Abp;
using Volo.Abp.Autofac;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;
using NORDALIO.Player.Services.HW;
using NORDALIO.Player.Services.HW.MDB;
using Volo.Abp.DependencyInjection;

namespace NORDALIO.Player
{
    /// <summary>
    /// ABP configures and initializes the listed modules before this one, so their registrations
    /// already exist when ConfigureServices here runs.
    /// </summary>
    [DependsOn(typeof(AbpAutofacModule))]
    [DependsOn(typeof(AbpEventBusModule))]
    [DependsOn(typeof(AbpBackgroundWorkersQuartzModule))]
    [DependsOn(typeof(UIModule))]
    [DependsOn(typeof(PassWordModule))]
    [DependsOn(typeof(DogModule))] 
    [DependsOn(typeof(LanModule))]
    [DependsOn(typeof(DataBaseModule))]
    [DependsOn(typeof(NetModule))]
    [DependsOn(typeof(GameModule))]
    [DependsOn(typeof(MapperModule))]
    [DependsOn(typeof(ConfigHandlerModule))]
    [DependsOn(typeof(ReplayModule))]
    [DependsOn(typeof(UIControlModule))]
    [DependsOn(typeof(EmailModule))]
    [DependsOn(typeof(PayMentModule))]
    [DependsOn(typeof(UpdateModule))]
    internal class MyWpfAppModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            // Makes the service collection itself resolvable; the factory returns the same
            // collection object that this module is filling.
            context.Services.AddSingleton<IServiceCollection>(o => context.Services);

            context.Services.AddSingleton<UIRPC_Client>();
            // Each interface resolves through the concrete UIRPC_Client registration, so all eight
            // interfaces share one instance. Mapping an interface straight to the class would give
            // it a separate singleton.
            context.Services.AddSingleton<IUI_Client_PassWord>(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<IUI_Client_Ver>(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<IUI_Client_Pay>(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<IUI_Client_Logo>(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<IUI_Client_LoadGames>(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<IUI_Client_ShowProcess>(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<IUI_Client_Net>(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<IUIInit>(o => o.GetRequiredService<UIRPC_Client>());

            context.Services.AddSingleton<UIRPC_Server>();
            context.Services.AddSingleton<IUIRPC_Server>(s => s.GetRequiredService<UIRPC_Server>());
            context.Services.AddSingleton<IUI_Server_Ver>(s => s.GetRequiredService<UIRPC_Server>());

            context.Services.AddSingleton<GAMERPC>();
            context.Services.AddSingleton<HWRPC>();
            context.Services.AddSingleton<ShadowCtrlPKG>(); 
            // Anything asking for IMDBHandler receives the MDBHandler3 implementation.
            context.Services.AddSingleton<IMDBHandler,MDBHandler3>();
            context.Services.AddSingleton<StateService>();
            context.Services.AddSingleton<ReadyPlayStates>();
            context.Services.AddSingleton<MainUISelectedStates>();
            // Transient here only means the factory runs on every resolve; because it fetches the
            // StateService singleton, callers still share one object.
            context.Services.AddTransient<IFSMTrigger<EMainTrigger>>(o => o.GetRequiredService<StateService>());
            context.Services.AddTransient<IFSM>(o => o.GetRequiredService<StateService>());
            context.Services.AddSingleton<IStateServiceInit>(o => o.GetRequiredService<StateService>());
            context.Services.AddSingleton<Test>();

            context.Services.AddSingleton<ShowErroHanlder>();

            context.Services.AddSingleton<ReporterService>();
            context.Services.AddSingleton<LoadingWinVM>();

            Configure<AbpBackgroundWorkerQuartzOptions>(options =>
            {
                // With auto-registration off, a worker starts only through an explicit
                // AddBackgroundWorkerAsync call like the ones below.
                options.IsAutoRegisterEnabled = false;
            });

            context.Services.AddSingleton<MainWorker>();
        }
         
        public override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
        {
            // Awaited before any worker is added, so workers start only after Start completes; if
            // Start throws, the exception leaves this method before either worker is added.
            await context.ServiceProvider.GetRequiredService<Test>().Start();
             
            // MainWorker is registered as a singleton above, so this adds that shared instance as
            // a background worker.
            await context.AddBackgroundWorkerAsync<MainWorker>();

            await context.AddBackgroundWorkerAsync<VerWorker>();

        }

    }



}
