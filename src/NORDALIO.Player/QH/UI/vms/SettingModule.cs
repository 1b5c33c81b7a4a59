/*
 * An ABP module that registers the settings pages, their view models and the password tool as
 * singletons. It chooses the control-settings implementation from MachineType in the nordalio2
 * configuration section. At application initialization, it sets each page's DataContext to its
 * view model. ABP runs ConfigureServices before OnApplicationInitialization, so every type
 * resolved there is already registered.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Modularity;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.EMuns;
using NORDALIO.Player.Services.Options;
using NORDALIO.Player.UI.Tools;
using NORDALIO.UI.QH.ConfigSettingUI.Tools;

namespace NORDALIO.Player.QH.UI.vms
{
    public class SettingModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
    

            services.AddSingleton<Setting_DataVM>();
            services.AddSingleton<Setting_EmailVM>();
            services.AddSingleton<Setting_PriceVM>();
            services.AddSingleton<Setting_VersionVM>();
            services.AddSingleton<Setting_ControlUI>();
            services.AddSingleton<Setting_DataUI>();
            services.AddSingleton<Setting_EmailUI>();
            services.AddSingleton<Setting_PriceUI>();
            services.AddSingleton<Setting_VersionUI>();
            services.AddSingleton<Setting_Data>();
            services.AddSingleton<Setting_Email>();
            services.AddSingleton<Setting_Price>();
            services.AddSingleton<Setting_Version>();
            services.AddSingleton<Setting_Pay>();
            services.AddSingleton<Setting_PayVM>();
            services.AddSingleton<Setting_System>();
            services.AddSingleton<Setting_SystemVM>();
            services.AddSingleton<Tool_InputPW>();
            services.AddSingleton<Tool_InputPWVM>();

            // config starts with NormalConfig's defaults and is read here only to choose the
            // registrations below.
            var config = new NormalConfig();
            // GetSection returns an empty section rather than null when the key is missing, and
            // Bind then leaves config with its defaults.
            var cs = services.GetConfiguration().GetSection("nordalio2");
            if (cs != null)
            {
                cs.Bind(config);
            }
            // A TimeMachine gets the TimeMachine control view and view model with 4 axes and 2
            // people. Every other machine type gets the base classes with 6 axes and 6 people.
            if (config.MachineType == EMachineType.TimeMachine)
            {
                // Setting_ControlVM is registered against its TimeMachine subclass, so code asking
                // for Setting_ControlVM receives the subclass.
                services.AddSingleton<Setting_ControlVM, Setting_ControlVM_TimeMachine>();
                // The factory runs once on first resolve, and the same config instance is then
                // shared.
                services.AddSingleton<Setting_Control_Config>((s) =>
                {
                    return new Setting_Control_Config()
                    {
                        AxNum = 4,
                        People = 2
                    };
                });
                services.AddSingleton<Setting_Control_TimeMachine>();
                // ISetting_Control forwards to the concrete singleton, so both service types
                // resolve to one control instance.
                services.AddSingleton<ISetting_Control>(s => s.GetRequiredService<Setting_Control_TimeMachine>()); 
            }
            else
            {
                services.AddSingleton<Setting_ControlVM>();
                services.AddSingleton<Setting_Control_Config>((s) =>
                {
                    return new Setting_Control_Config()
                    {
                        AxNum = 6,
                        People = 6
                    };
                }); 
                services.AddSingleton<Setting_Control>();
                // As in the TimeMachine branch, the interface resolves the already-registered
                // Setting_Control singleton instead of creating a second one.
                services.AddSingleton<ISetting_Control, Setting_Control>(s => s.GetRequiredService<Setting_Control>());
            }
        }

        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            var sp = context.ServiceProvider;
            // ISetting_Control and Setting_ControlVM both resolve to the implementations picked by
            // MachineType, so the view and its view model always belong to the same machine type.
            sp.GetRequiredService<ISetting_Control>().DataContext = sp.GetRequiredService<Setting_ControlVM>();
            sp.GetRequiredService<Setting_Data>().DataContext = sp.GetRequiredService<Setting_DataVM>();
            sp.GetRequiredService<Setting_Email>().DataContext = sp.GetRequiredService<Setting_EmailVM>();
            sp.GetRequiredService<Setting_Price>().DataContext = sp.GetRequiredService<Setting_PriceVM>();
            sp.GetRequiredService<Setting_Version>().DataContext = sp.GetRequiredService<Setting_VersionVM>();

            sp.GetRequiredService<Setting_System>().DataContext = sp.GetRequiredService<Setting_SystemVM>();
            sp.GetRequiredService<Setting_Pay>().DataContext = sp.GetRequiredService<Setting_PayVM>();
            // Because every type here is a singleton, these DataContext assignments apply to the
            // same instances that the rest of the app resolves later.
            sp.GetRequiredService<Tool_InputPW>().DataContext = sp.GetRequiredService<Tool_InputPWVM>();




        }

  
    }

}
