/*
 * Registers the player's windows, pages, view models and their handlers with the dependency
 * injection container when ABP configures services. Nearly every type is a singleton, so all
 * consumers share one instance for the life of the container. ICastScreen is mapped onto the
 * existing VLCView singleton rather than a separate instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using NORDALIO.Player.QH.UI.vms;
using NORDALIO.Player.UI;
using NORDALIO.UI.QH.ConfigSettingUI;
using NORDALIO.UI.QH.DetailsUI;
using NORDALIO.UI.QH.EMC;
using NORDALIO.UI.QH.MainUI;
using NORDALIO.UI.QH.PayMentUI;
using NORDALIO.UI.QH.ProcessUI;
using NORDALIO.UI.QH.Pub;

using NORDALIO.Player.QH.UI.CastScreen;

using ICastScreen = NORDALIO.Player.QH.UI.CastScreen.ICastScreen;
using NORDALIO.Player.UI.CastScreen;

namespace NORDALIO.Player.QH.UI;

/// <summary>
/// ABP orders modules so that SettingModule is configured before this one.
/// </summary>
[DependsOn(typeof(SettingModule))]
internal class UIModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Each singleton holds its state for the whole application, so a window and its view model
        // keep their data between navigations.
        context.Services.AddSingleton<MainVM>();
        context.Services.AddSingleton<MainWindow>();
        context.Services.AddSingleton<ContentDetails>();
        context.Services.AddSingleton<ContentDetailsVM>();
        context.Services.AddSingleton<ContentDetailsVMHandler>();
        context.Services.AddSingleton<MainPage>();
        context.Services.AddSingleton<MainPage_VBox>();
        context.Services.AddSingleton<MainPageVM>();
        context.Services.AddSingleton<MainPageVMHandler>();
        context.Services.AddSingleton<InitialPage>();
        context.Services.AddSingleton<InitialPageVM>();
        context.Services.AddSingleton<PayMentInfo>();
        context.Services.AddSingleton<PayMentVM>();
        context.Services.AddSingleton<PayMentVMHandler>();

        context.Services.AddSingleton<ProcessInfo_VBox>();
        context.Services.AddSingleton<ProgressVM>();
        context.Services.AddSingleton<ProgressUI>();
        context.Services.AddSingleton<ToolInfo>();
        context.Services.AddSingleton<MessageVM>();
        context.Services.AddSingleton<MessageWin>();

        context.Services.AddSingleton<USBCamera>();
        context.Services.AddSingleton<EMCView>();

        context.Services.AddSingleton<VLCView>();
        // The factory is transient, but each resolve of ICastScreen returns the one VLCView, so
        // both types reach the same view.
        context.Services.AddTransient<ICastScreen>(s => s.GetRequiredService<VLCView>());
        // In this method, ToolVM is reachable only through ToolVMBase.
        context.Services.AddSingleton<ToolVMBase, ToolVM>();
    }

    /// <summary>
    /// No startup work is done here.
    /// </summary>
    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {

    }
}
