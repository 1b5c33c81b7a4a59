using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player._Config;
using NORDALIO.Player.Services;
using Volo.Abp;

namespace NORDALIO.Player
{
    /// <summary>
    /// 设置工具: 确保 app.json 存在且可写, 建立 ABP 应用 (ConfigModule), 显示 Window_Config, 退出时关闭
    /// </summary>
    public partial class App : Application
    {
        private AbpApplication app;

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ConfigFileHelper.InitConfigPath();
            ConfigFileHelper.InitConfigFile();
            app = AbpApplicationFactory.Create<ConfigModule>();
            await app.InitializeAsync();

            var w = app.ServiceProvider.GetRequiredService<Window_Config>();
            w.DataContext = app.ServiceProvider.GetRequiredService<ConfigVM>();
            w.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            app?.ShutdownAsync().Wait();
            base.OnExit(e);
        }
    }
}
