/*
 * Registers the player's windows, pages and view models as singletons in the dependency-injection
 * container when the application starts. Some base types are mapped to their V2 implementations,
 * so either type resolves to one shared instance. Two settings are read from the "nordalio2"
 * configuration section while services are being registered. The machine type picks the toolbar
 * view model, and the cast type picks the screen-casting implementation.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;
using NORDALIO.UI.QH;
using NORDALIO.UI.QH.ConfigSettingUI;
using NORDALIO.UI.QH.DetailsUI;
using NORDALIO.UI.QH.EMC;
using NORDALIO.UI.QH.MainUI;
using NORDALIO.UI.QH.ProcessUI;
using NORDALIO.Player.UI.CastScreen;
using NORDALIO.UI.QH.PayMentUI;
using NORDALIO.UI.QH.Pub;
using NORDALIO.Player.QH.UI.vms;
using NORDALIO.Player.QH.UI.CastScreen;
using NORDALIO.Player.UI;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player.QH.UI
{
    /// <summary>
    /// ABP configures SettingModule's services before this module's.
    /// </summary>
    [DependsOn(typeof(SettingModule))]
    class UIModule2 : AbpModule
    {
        public override void ConfigureServices(Volo.Abp.Modularity.ServiceConfigurationContext context)
        {
            //主页面
            context.Services.AddSingleton<MainVM>();
            context.Services.AddSingleton<MainWindow>();
            context.Services.AddSingleton<ContentDetailsV2>();
            context.Services.AddSingleton<ContentDetails>();
            context.Services.AddSingleton<ContentDetailsVM2>();
            // The factory forwards to the ContentDetailsVM2 singleton, so injecting either type
            // yields the same object rather than two separate instances.
            context.Services.AddSingleton<ContentDetailsVM>(s => s.GetRequiredService<ContentDetailsVM2>());
            context.Services.AddSingleton<ContentDetailsVMHandlerV2>();
            context.Services.AddSingleton<ContentDetailsVMHandler>(s => s.GetRequiredService<ContentDetailsVMHandlerV2>());

            context.Services.AddSingleton<MainPage>();
            context.Services.AddSingleton<MainPage_VBox>();
            context.Services.AddSingleton<MainPageVM>();
            context.Services.AddSingleton<MainPageVMHandler>();


            context.Services.AddSingleton<InitialPage>();
            context.Services.AddSingleton<InitialPageVM>();

            //支付
            context.Services.AddSingleton<PayMentInfo>();

            context.Services.AddSingleton<PayMentVM>();


            context.Services.AddSingleton<PayMentVMHandler>();


            //进度
            context.Services.AddSingleton<ProcessInfo_VBox>();
            context.Services.AddSingleton<ProgressVM>();
            context.Services.AddSingleton<ProgressUI>();
            context.Services.AddSingleton<ToolInfo>();


            context.Services.AddSingleton<MessageVM>();
            context.Services.AddSingleton<MessageWin>();

            context.Services.AddSingleton<EMCView>();


            #region 极简版和标准版
            var conf = new NormalConfig();
            // Binding copies only the keys that are present, so any setting missing from the
            // section keeps its NormalConfig default.
            var configurationSection = context.Services.GetConfiguration().GetSection("nordalio2");
            if(configurationSection != null)
            {
                configurationSection.Bind(conf);
            }
            // Only the mini machine type gets ToolVM2; every other value, including the default,
            // gets ToolVM. Consumers should depend on ToolVMBase so they work with either.
            if (conf.MachineType == Services.EMuns.EMachineType.mini)
            {
                context.Services.AddSingleton<ToolVM2>();
                context.Services.AddSingleton<ToolVMBase>(s => s.GetRequiredService<ToolVM2>());
            }
            else
            {
                context.Services.AddSingleton<ToolVM>();
                context.Services.AddSingleton<ToolVMBase>(s => s.GetRequiredService<ToolVM>());
            }

            #endregion

            #region 投屏配置

            var castConfig = new CastConfig();
            var configurationCastSection = context.Services.GetConfiguration().GetSection("nordalio2").GetSection("cast");
            if(configurationCastSection!=null)
            {
                configurationCastSection.Bind(castConfig);
            }
            var castType = castConfig.CastScreen_Type;
            // USBCamera is registered for every cast type, so it stays resolvable directly even
            // when VLCView is chosen for ICastScreen.
            context.Services.AddSingleton<USBCamera>();
            switch (castType)
            {
                case ECastType.VLCViewPath:
                    {
                        context.Services.AddSingleton<VLCView>();
                        // The registration is transient, but the factory returns the VLCView
                        // singleton, so each resolution still gives the same view.
                        context.Services.AddTransient<ICastScreen>(s => s.GetRequiredService<VLCView>());

                    }
                    break;
                case ECastType.USBCamera:
                // Any cast type other than VLCViewPath falls through to the USB camera, including
                // unrecognised or unset values.
                default:
                    {
                        context.Services.AddTransient<ICastScreen>(s => s.GetRequiredService<USBCamera>());
                    }
                    break;

            }

            #endregion


        }
        public override void OnApplicationInitialization(Volo.Abp.ApplicationInitializationContext context)
        {

        }
    }
}
