/*
 * Wires the loop test together: its window, view model, state machine, ready-state tracker and
 * game RPC are registered as singletons on top of the event bus, network and game modules.
 */
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.Services;

using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using Volo.Abp.Modularity;
using NORDALIO.Player.Services.GameHandlers;

namespace NORDALIO.Player.LoopTest
{


    [DependsOn(typeof(AbpEventBusModule))]
    [DependsOn(typeof(LoopTestNetModule2))]
    [DependsOn(typeof(LoopTestGameModule))]
    class LoopTestModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<LoopTestWindow>();
            context.Services.AddSingleton<LoopTestVM>();
            context.Services.AddSingleton<LoopTestFSM>();
            context.Services.AddSingleton<ReadyPlayStates>();
            context.Services.AddSingleton<GAMERPC>();
        }



        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            // Runs after every singleton can be resolved; Init builds the state machine and starts
            // service initialization.
            context.ServiceProvider.GetRequiredService<LoopTestFSM>().Init();
        }
    }
}
