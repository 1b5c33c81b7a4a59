using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Update;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Update
{
    // The UI side of the version tab, as UIRPC_Client/UIRPC_Server (or the Unity adapter) would be.
    public class VerUi : IUI_Client_Ver, IUI_Server_Ver
    {
        public string Info;
        public bool? Enable;
        public event EventHandler<ETabName> TabChanged;
        public event EventHandler Update;
        public void SetVerInfo(string msg) => Info = msg;
        public void SetVerEnable(bool e) => Enable = e;
        public void Tab(ETabName t) => TabChanged?.Invoke(this, t);
    }

    [DependsOn(typeof(UpdateModule))]
    public class UpdateTestModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<VerUi>();
            context.Services.AddSingleton<IUI_Client_Ver>(s => s.GetRequiredService<VerUi>());
            context.Services.AddSingleton<IUI_Server_Ver>(s => s.GetRequiredService<VerUi>());
        }
    }

    // One player (VerWorker started as its module does, a minute being skipped) on the fixed update link UDP 10002/10003,
    // an update server stand-in serving Beta 1.2.14 with two files.
    public class UpdateFixture : IDisposable
    {
        public readonly string AppDir = Directory.CreateTempSubdirectory("upd-app").FullName;
        public readonly string ServerDir = Directory.CreateTempSubdirectory("upd-srv").FullName;
        private readonly HttpListener http;
        public readonly AbpApplication App;
        public readonly VerUi Ui;

        public UpdateFixture()
        {
            Directory.CreateDirectory(Path.Combine(ServerDir, "Beta", "files", "sub"));
            File.WriteAllText(Path.Combine(ServerDir, "Beta", "ver"), "1.2.14\n");
            File.WriteAllText(Path.Combine(ServerDir, "Beta", "files", "a.txt"), "new a");
            File.WriteAllText(Path.Combine(ServerDir, "Beta", "files", "sub", "b.dat"), "new b");
            File.WriteAllText(Path.Combine(AppDir, "Updater.exe"), "");
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            http = UpdateServer.Program.Start(ServerDir, port);

            App = TestApp.Start<UpdateTestModule>(("nordalio2:update:url", $"http://127.0.0.1:{port}"), ("nordalio2:update:dir", AppDir));
            Ui = App.ServiceProvider.GetRequiredService<VerUi>();
            ActivatorUtilities.CreateInstance<VerWorker>(App.ServiceProvider).Execute(null).Wait();
            var server = App.ServiceProvider.GetRequiredService<UpdateService>();
            for (int i = 0; i < 100 && server.VerStr == null; i++) Thread.Sleep(100);
        }

        public void SetLocal(string ver) => File.WriteAllText(Path.Combine(AppDir, "update.log"), $"2026-01-01 00:00:00 {ver}\n");

        public void Dispose()
        {
            App.Dispose();
            http.Stop();
            Directory.Delete(AppDir, true);
            Directory.Delete(ServerDir, true);
        }
    }

    public class UpdateTests : IClassFixture<UpdateFixture>
    {
        private readonly UpdateFixture f;

        public UpdateTests(UpdateFixture f) => this.f = f;

        [Fact]
        public void Update_tab_enables_update_only_when_server_is_newer()
        {
            f.SetLocal("1.2.13");
            f.Ui.Tab(ETabName.Update);
            Assert.Equal($"Local Ver : 1.2.13{Environment.NewLine}Server Ver : 1.2.14", f.Ui.Info);
            Assert.True(f.Ui.Enable);

            f.SetLocal("1.2.14");
            f.Ui.Tab(ETabName.Update);
            Assert.False(f.Ui.Enable);
        }

        [Fact]
        public void Updater_starts_update_that_installs_changed_files_and_logs_version()
        {
            f.SetLocal("1.2.13");
            File.WriteAllText(Path.Combine(f.AppDir, "a.txt"), "old a");

            global::Updater.Program.Call("Update", 10003, 10002, 30000);

            Assert.Equal("new a", File.ReadAllText(Path.Combine(f.AppDir, "a.txt")));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(f.AppDir, "sub", "b.dat")));
            Assert.Equal("1.2.14", VerHelper.GetUpdateLogVer());
        }
    }
}
