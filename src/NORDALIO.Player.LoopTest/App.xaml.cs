using System.Threading;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player.LoopTest;
using Volo.Abp;

namespace NORDALIO.Player
{
    /// <summary>
    /// 循环测试: 启动时建立 ABP 应用 (LoopTestModule), 显示 LoopTestWindow, 退出时关闭
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 循环测试初始化完毕 (从机网络, 游戏) 时置位
        /// </summary>
        public static ManualResetEvent flag = new ManualResetEvent(false);

        private AbpApplication app;

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            app = AbpApplicationFactory.Create<LoopTestModule>();
            await app.InitializeAsync();
            var win = app.ServiceProvider.GetRequiredService<LoopTestWindow>();
            win.DataContext = app.ServiceProvider.GetRequiredService<LoopTestVM>();
            win.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            app?.ShutdownAsync().Wait();
            base.OnExit(e);
        }
    }
}
