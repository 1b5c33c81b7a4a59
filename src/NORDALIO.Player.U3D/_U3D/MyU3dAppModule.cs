/*
 * Configures the player's dependency-injection container and starts its background work, on top of
 * the ABP modules listed in its DependsOn attributes. StateService is registered once as a
 * singleton and handed out again for IFSMTrigger<EMainTrigger>, IFSM and IStateServiceInit, so
 * every consumer drives the same state machine. Quartz auto-registration is turned off, so only
 * the workers added in OnApplicationInitializationAsync are scheduled. At start-up Test.Start is
 * awaited first, and only then are MainWorker and VerWorker added.
 */
using Volo.Abp;
using Volo.Abp.Autofac;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.Modularity;
using Volo.Abp.EventBus;
using Volo.Abp.ObjectMapping;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Dog;
using NORDALIO.Player.Services.EMail;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.GameHandlers;
using NORDALIO.Player.Services.Mappers;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player.Services.EMuns;
using Quartz;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Lan;
using Microsoft.Extensions.Logging;
using NORDALIO.RPC;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.Player.Services.HW;
using System.Collections.Concurrent;
using Microsoft.Extensions.Options;
using NORDALIO.Player.Services.Options;
using NORDALIO.Player.Services.Update;
using NORDALIO.Player.Services.HW.MDB;
using NormalModels;
using NORDALIO.Player.Services.Utils;
using NORDALIO.General.Domain;

namespace NORDALIO.Player._U3D
{
	[DependsOn(typeof(AbpAutofacModule))]
	[DependsOn(typeof(AbpEventBusModule))]
	[DependsOn(typeof(AbpBackgroundWorkersQuartzModule))]

	[DependsOn(typeof(UIModule))]
	[DependsOn(typeof(NORDALIO.Player.Services.PassWord.PassWordModuleV2))]
	[DependsOn(typeof(NORDALIO.Player.Services.Dog.DogModule))]
	[DependsOn(typeof(NORDALIO.Player.Services.Lan.LanModule))]
	[DependsOn(typeof(NORDALIO.Player.Services.Database.DataBaseModule))]
	[DependsOn(typeof(NORDALIO.Player.Services.Connects.NetModule2))]
	[DependsOn(typeof(NORDALIO.Player.Services.Games.GameModuleV2))]
	[DependsOn(typeof(NORDALIO.Player.Services.Mappers.MapperModule))]
	[DependsOn(typeof(NORDALIO.General.Application.ConfigHandlerModule))]
	[DependsOn(typeof(NORDALIO.Player.Services.ReplayModuleV2))]
	[DependsOn(typeof(NORDALIO.Player.Services.Connects.UIControlModuleV2))]
	[DependsOn(typeof(NORDALIO.Player.Services.EMail.EmailModule2))]
	[DependsOn(typeof(NORDALIO.Player.Services.PayMent.PayMentModule_U3d))]
	[DependsOn(typeof(NORDALIO.Player.Services.Update.UpdateModule))]
	internal class MyU3dAppModule : AbpModule
	{
		public override void ConfigureServices(ServiceConfigurationContext context)
		{
			// Puts the service collection itself into the container, so a service resolved later
			// can look at the registrations. The factory returns the same collection object that
			// is being configured here.
			context.Services.AddSingleton<IServiceCollection>(o =>
			{
				return context.Services;
			});
			context.Services.AddSingleton<GAMERPC>();
			context.Services.AddSingleton<HWRPC>();
			context.Services.AddSingleton<ShadowCtrlPKG>();
			// IMDBHandler resolves to the MDBHandler3 implementation.
			context.Services.AddSingleton<IMDBHandler, MDBHandler3>();
            context.Services.AddSingleton<StateService>();
            // The interface registrations are transient, but each factory returns the singleton
            // StateService. Every resolution therefore yields the one shared machine. Mapping the
            // interface straight to StateService would create separate instances, each with its
            // own state.
            context.Services.AddTransient<IFSMTrigger<EMainTrigger>>(o =>
            {
                return o.GetRequiredService<StateService>();
            });
            context.Services.AddTransient<IFSM>(o =>
            {
                return o.GetRequiredService<StateService>();
            });

            context.Services.AddSingleton<IStateServiceInit>(o =>
            {
                return o.GetRequiredService<StateService>();
            });
            context.Services.AddSingleton<ReadyPlayStates>();
            context.Services.AddSingleton<Test>();
            context.Services.AddSingleton<ReporterService>();
            // With auto-registration off, a background worker runs only if it is added explicitly
            // through AddBackgroundWorkerAsync.
            Configure<AbpBackgroundWorkerQuartzOptions>(options =>
            {
                options.IsAutoRegisterEnabled = false;
            });

			context.Services.AddSingleton<MainWorker>();

		}
		public override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
		{
            // Test.Start is awaited, so both workers are added only after it completes.
            await context.ServiceProvider.GetRequiredService<Test>().Start();
            await context.AddBackgroundWorkerAsync<MainWorker>();
            await context.AddBackgroundWorkerAsync<VerWorker>();
        }
    }
}
