/*
 * Sets up the player application as an ABP module that lists the modules it depends on and fills
 * the dependency container at startup. One UIRPC_ClientV2 object is shared under several client
 * interfaces, and one QH.StateServiceV2 object is shared as StateService and its state-machine
 * interfaces. Quartz auto-registration is turned off, so the two background workers run only
 * because they are added by hand during initialization. Before that, pre-initialization resolves
 * IUIInit so the UI client object is built before any worker starts.
 */
using System;
using System.Formats.Asn1;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Autofac;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;
using NORDALIO.General.Application;
using NORDALIO.Player;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.GameHandlers;
using NORDALIO.Player._U3D;

namespace NORDALIO.Player

{
    // ABP configures and initializes every module listed in these attributes before this module,
    // so their services are available here.
    [DependsOn(typeof(AbpAutofacModule))]
    [DependsOn(typeof(AbpEventBusModule))]
    [DependsOn(typeof(AbpBackgroundWorkersQuartzModule))]

    #region QH
    [DependsOn(typeof(NORDALIO.Player.QH.UI.UIModule2))]
    [DependsOn(typeof(NORDALIO.Player.Services.PassWord.PassWordModule))]
    [DependsOn(typeof(NORDALIO.Player.Services.Dog.DogModule ))]
    [DependsOn(typeof(NORDALIO.Player.Services.Lan.LanModule  ))]
    [DependsOn(typeof(NORDALIO.Player.Services.Database. DataBaseModule))]
    [DependsOn(typeof(NORDALIO.Player.Services.Connects.NetModule ))]
    [DependsOn(typeof(NORDALIO.Player.Services.Games.GameModule))]
    [DependsOn(typeof(NORDALIO.Player.Services.Mappers.MapperModule))]
    [DependsOn(typeof(NORDALIO.General.Application.ConfigHandlerModule))]
    [DependsOn(typeof(NORDALIO.Player.Services.ReplayModule))]

    [DependsOn(typeof(NORDALIO.Player.Services.Connects.UIControlModule))]

    [DependsOn(typeof(NORDALIO.Player.Services.EMail.EmailModule))]

    [DependsOn(typeof(NORDALIO.Player.Services.PayMent.PayMentModule))]

    [DependsOn(typeof(NORDALIO.Player.Services.Update.UpdateModule))]
    #endregion

    public class MyWpfAppModule2 : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {

            // Puts the service collection itself into the container; the factory returns the same
            // context.Services object, so later code can resolve it and look at the registrations.
            context.Services.AddSingleton<IServiceCollection>(o => { return context.Services; });

            context.Services.AddSingleton<UIRPC_ClientV2>();


            context.Services.AddSingleton<EncryptShow>();

            // Each of these forwarding factories resolves the single UIRPC_ClientV2 instance, so
            // all of these interfaces point to one shared object rather than separate copies.
            context.Services.AddSingleton<NORDALIO.Player.QH.UI.UIRPC_Client >(o => o.GetRequiredService<UIRPC_ClientV2>());
            context.Services.AddSingleton< NORDALIO.Player.Services.PassWord.IUI_Client_PassWord>(o => o.GetRequiredService<UIRPC_ClientV2 >());
            context.Services.AddSingleton<IUI_Client_Ver>(o => o.GetRequiredService<UIRPC_ClientV2>());
            context.Services.AddSingleton<NORDALIO.Player.QH.UI.IUI_Client_Pay>(o => o.GetRequiredService<UIRPC_ClientV2>());
            context.Services.AddSingleton<NORDALIO.Player.Services.Utils.IUI_Client_Logo>(o => o.GetRequiredService<UIRPC_ClientV2>());

            // These resolve UIRPC_Client, which the line above maps to UIRPC_ClientV2, so two
            // lookups still end at that one shared instance.
            context.Services.AddSingleton< NORDALIO.Player.QH.UI.IUI_Client_LoadGames>(s => s.GetRequiredService<UIRPC_Client >());
            context.Services.AddSingleton<NORDALIO.Player.QH.UI.IUI_Client_ShowProcess >(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<NORDALIO.Player.Services.Connects.IUI_Client_Net >(s => s.GetRequiredService<UIRPC_Client>());
            context.Services.AddSingleton<IUIInit>(o => o.GetRequiredService<UIRPC_ClientV2>());



            context.Services.AddSingleton<UIRPC_Server>();
            // Forwards both server interfaces to the single UIRPC_Server instance.
            context.Services.AddSingleton<NORDALIO.Player.Services.IUIRPC_Server>(s => s.GetRequiredService<UIRPC_Server>());
            context.Services.AddSingleton<IUI_Server_Ver>(s => s.GetRequiredService<UIRPC_Server>());


            context.Services.AddSingleton<GAMERPC>();

            context.Services.AddSingleton<HWRPC>();
            context.Services.AddSingleton<NORDALIO.Player.Services.HW.ShadowCtrlPKG>();

            context.Services.AddSingleton<NORDALIO.Player.Services.HW.MDB.IMDBHandler, NORDALIO.Player.Services.HW.MDB.MDBHandler3  >();


            context.Services.AddSingleton<QH.StateServiceV2>();

            // Requests for StateService get the QH.StateServiceV2 singleton.
            context.Services.AddSingleton<StateService>(s => s.GetRequiredService<QH.StateServiceV2>());
            context.Services.AddSingleton<ReadyPlayStates>();
            context.Services.AddSingleton<MainUISelectedStates>();


            // Transient only means the factory runs on every resolve; it returns the singleton
            // StateService each time, so every caller gets the same state machine.
            context.Services.AddTransient<IFSMTrigger<EMainTrigger>>(o => o.GetRequiredService<StateService>());

            context.Services.AddTransient<IFSM>(o => o.GetRequiredService<StateService>());

            context.Services.AddSingleton<IStateServiceInit>(o => o.GetRequiredService<StateService>());
            context.Services.AddSingleton<Test>();

            context.Services.AddSingleton<NORDALIO.Player.Services.Share.ShowErroHanlder>();

            context.Services.AddSingleton<NORDALIO.Player.Services.ReporterService >();
            
            context.Services.AddSingleton<LoadingWinVM>();

            // With auto-registration off, Quartz does not add workers found in the container on
            // its own; only the workers added in OnApplicationInitializationAsync run.
            Configure<AbpBackgroundWorkerQuartzOptions>(options =>
            {
                options.IsAutoRegisterEnabled = false;
            });
            // MainWorker is a singleton so AddBackgroundWorkerAsync resolves this one instance.
            context.Services.AddSingleton<MainWorker>();

        }
     
        /// <summary>
        /// Runs before OnApplicationInitializationAsync in ABP's startup order.
        /// </summary>
        public override async Task OnPreApplicationInitializationAsync(ApplicationInitializationContext context)
        {

            // The result is discarded; the call is made for its side effect, building the
            // UIRPC_ClientV2 singleton through the IUIInit factory.
            context.ServiceProvider.GetRequiredService<IUIInit>();

        }
        

        public override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
        {
            // Workers are added in this order, MainWorker first and VerWorker second.
            await context.AddBackgroundWorkerAsync<MainWorker>(); 
            await context.AddBackgroundWorkerAsync<VerWorker > ();

        }

    }
}
