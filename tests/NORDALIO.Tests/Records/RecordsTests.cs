using Dapper;
using Microsoft.Extensions.DependencyInjection;
using NormalModels;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Mappers;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.Utils;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Records
{
    // The UI side of the password and logo calls, as UIRPC_Client or the Unity adapter would be.
    public class PwLogoUi : IUI_Client_PassWord, IUI_Client_Logo
    {
        public readonly List<(ETabName, bool)> Tabs = new();
        public readonly List<string> Logo = new();
        public void SetTabShow(ETabName name, bool v) => Tabs.Add((name, v));
        public void ShowLogo(bool v) => Logo.Add("show " + v);
        public void SetLogo(string v) => Logo.Add("set " + v);
    }

    // The modules and registrations of the Unity-UI root that these services need.
    [DependsOn(typeof(DataBaseModule), typeof(MapperModule), typeof(PassWordModuleV2), typeof(LanModule))]
    public class RecordsTestModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<ReporterService>();
            context.Services.AddSingleton<PwLogoUi>();
            context.Services.AddSingleton<IUI_Client_PassWord>(s => s.GetRequiredService<PwLogoUi>());
        }
    }

    // Records, passwords, logo and languages on a store in a temporary folder.
    public class RecordsTests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("nordalio-records").FullName;
        private readonly AbpApplication app;
        private readonly DBHelper db;
        private readonly PwLogoUi ui;

        public RecordsTests()
        {
            app = TestApp.Start<RecordsTestModule>(("nordalio2:db", Path.Combine(dir, "nordalio.db")));
            db = app.ServiceProvider.GetRequiredService<DBHelper>();
            ui = app.ServiceProvider.GetRequiredService<PwLogoUi>();
        }

        public void Dispose()
        {
            app.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Play_RecordedWhileRunning_ReadBackWithItsTime()
        {
            var report = app.ServiceProvider.GetRequiredService<ReporterService>();
            report.Begin(new PlayReport { GameCode = "E017", GameName = "丛林", UnitPrice = 5, Totle = 10, PlayPeople = 2, ActualPeople = 2, PayType = EPayType.硬币, CostCoin = 2 });
            report.Running(TimeSpan.FromSeconds(90));
            report.Running(TimeSpan.FromSeconds(95)); // within 10 s of the last write: not written

            var r = Assert.Single(db.GetReports());
            Assert.Equal((report.Current.Id, "E017", "丛林", 5f, 10f, 2, EPayType.硬币, 2, 90), (r.Id, r.GameCode, r.GameName, r.UnitPrice, r.Totle, r.PlayPeople, r.PayType, r.CostCoin, r.PlayTime));
            Assert.InRange(r.CreatedTime.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);

            report.Current.CreatedTime = DateTime.Now.AddMinutes(-5); // the game began five minutes ago
            report.End();
            Assert.InRange(db.GetReports()[0].PlayTime, 300, 302);

            report.Current = null;
            report.End(); // nothing in play: nothing written
        }

        [Fact]
        public void PassWords_ManagerShowsTabs_OperatorHidesThem_WrongOrTooFastRefused()
        {
            db.SetVal("管理员密码", "Boss1");
            db.SetVal("操作员密码", "op7");
            var pw = app.ServiceProvider.GetRequiredService<PassWordService>();
            var tabs = new[] { ETabName.模拟游戏, ETabName.系统维护, ETabName.键盘布局, ETabName.离线卡片, ETabName.场地信息 };

            Assert.True(pw.InputPw("BOSS1"));
            Assert.Equal(PassWordService.PWState.有管理员密码, pw.State);
            Assert.Equal(tabs.Select(t => (t, true)), ui.Tabs);

            ui.Tabs.Clear();
            Assert.False(pw.InputPw("op7")); // a second try within one second
            Thread.Sleep(1100);
            Assert.True(pw.InputPw("op7"));
            Assert.Equal(PassWordService.PWState.无管理员密码, pw.State);
            Assert.Equal(tabs.Select(t => (t, false)), ui.Tabs);

            ui.Tabs.Clear();
            Thread.Sleep(1100);
            Assert.False(pw.InputPw("nope"));
            Assert.False(pw.InputPw(""));
            Assert.Empty(ui.Tabs);
            Assert.Equal(PassWordService.PWState.无管理员密码, pw.State);
        }

        [Fact]
        public void Logo_ShownHiddenAndCustom()
        {
            // the folder LogoInit looks in: Picture\LOGO beside the program
            var logoDir = Path.Combine(Environment.CurrentDirectory + "\\Picture", "LOGO");
            Directory.CreateDirectory(logoDir);
            var pic = Path.Combine(logoDir, "records-test-logo.png");
            File.WriteAllText(pic, "");
            try
            {
                new LogoInit(db, ui).Init();
                db.SetVal("隐藏LOGO", true);
                new LogoInit(db, ui).Init();
                db.SetVal("隐藏LOGO", false);
                db.SetVal("定制LOGO", true);
                new LogoInit(db, ui).Init();

                Assert.Equal(new[] { "show True", "show False", "show True", "set " + pic }, ui.Logo);
            }
            finally
            {
                File.Delete(pic);
            }
        }

        [Fact]
        public void Languages_SeededTranslatedUnknownKeyInsertedChanged()
        {
            db.Handler(c => c.Execute("insert into NameTranslation (Name, Translation, ThisLanID) values ('分页2', 'Action', 1)"));
            db.SetVal("语言", 1);
            var lan = app.ServiceProvider.GetRequiredService<LanInit>();

            lan.Init();

            var names = new[] { "中文", "English", "French", "русский язык", "w języku polskim", "Deutsch", "Espanol" };
            Assert.Equal(names, lan.GetLanNames());
            Assert.Equal(names, db.GetLanNames().Select(o => o.ShowName));
            Assert.Equal("Action", lan.GetTrans("分页2"));
            Assert.Equal("分页9", lan.GetTrans("分页9"));
            Assert.Equal("分页9", db.GetLan("分页9", 1).Translation);

            lan.ChangeLan("Deutsch");
            Assert.Equal(5, lan.GetCurrentLan());
            Assert.Equal("5", db.GetVal("语言"));
            Assert.Equal("分页2", lan.GetTrans("分页2"));
            Assert.NotNull(db.GetLan("分页2", 5));
        }
    }
}
