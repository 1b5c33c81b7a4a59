using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.UI.QH.Pub;
using Volo.Abp;

namespace NORDALIO.Player
{
    /// <summary>
    /// WPF 版播放器: 启动时建立 ABP 应用 (MyWpfAppModule) 并显示主窗口, 退出时关闭
    /// </summary>
    public partial class App : Application
    {
        private AbpApplication app;

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            app = AbpApplicationFactory.Create<MyWpfAppModule>();
            await app.InitializeAsync();
            app.ServiceProvider.GetRequiredService<MainWindow>().Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            app?.ShutdownAsync().Wait();
            base.OnExit(e);
        }
    }
}
