using System.Threading;
using System.Windows;
using NORDALIO.Player._U3D;
using Volo.Abp;

namespace NORDALIO.Player
{
    /// <summary>
    /// Unity 界面版播放器: 启动时建立 ABP 应用 (MyU3dAppModule), 退出时关闭.
    /// 界面是单独的 Unity 程序 (UDP 19214/19213), 本程序不开窗口
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 主状态机进入 PassWord (界面连接已建立) 时置位
        /// </summary>
        public static ManualResetEvent flag = new ManualResetEvent(false);

        private AbpApplication app;

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            app = AbpApplicationFactory.Create<MyU3dAppModule>();
            await app.InitializeAsync();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            app?.ShutdownAsync().Wait();
            base.OnExit(e);
        }
    }
}
