using System.Collections.Concurrent;
using System.Net;
using Dapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.General.Application.RPC;
using NORDALIO.Player._U3D;
using NORDALIO.Player.QH.Worker;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.EMail;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Mappers;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.RPC;
using NormalModels;
using Volo.Abp;
using Volo.Abp.EventBus;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.App
{
    // The Unity UI link as UIModule sets it up (player 0.0.0.0:19214 → UI 127.0.0.1:19213), UIConnectInit.Init as StateService calls it;
    // the test is the Unity side: an RPC_UDP on 127.0.0.1:19213 with an RPCUtil2 client of IRPCSend and a server of IRPCReceive.
    public class UnityLinkFixture : IDisposable
    {
        [DependsOn(typeof(UIModule), typeof(DataBaseModule), typeof(LanModule), typeof(MapperModule), typeof(GameModuleV2), typeof(EmailModule2), typeof(PassWordModuleV2), typeof(AbpEventBusModule), typeof(AbpBackgroundWorkersQuartzModule))]
        public class LinkTestModule : AbpModule
        {
            public override void ConfigureServices(ServiceConfigurationContext context) => context.Services.AddSingleton<Seen>();
        }

        public class Seen : ILocalEventHandler<PayClickEvent>, ILocalEventHandler<FSMEvent<EMainTrigger>>
        {
            public readonly BlockingCollection<object> Events = new();
            public Task HandleEventAsync(PayClickEvent e) { Events.Add(e); return Task.CompletedTask; }
            public Task HandleEventAsync(FSMEvent<EMainTrigger> e) { Events.Add(e); return Task.CompletedTask; }
        }

        public class UnitySide : IRPCReceive
        {
            public readonly BlockingCollection<(string name, object arg)> Calls = new();
            public void GameInfoList(List<NETDATA_GameInfo> list) => Calls.Add((nameof(GameInfoList), list));
            public void GameInfoSendOver(int count) => Calls.Add((nameof(GameInfoSendOver), count));
            public void StatisticsList(List<NETDATA_Statistics> list) => Calls.Add((nameof(StatisticsList), list));
            public void StatisticsSendOver(int count) => Calls.Add((nameof(StatisticsSendOver), count));
            public void PlayingGameProgressInfo(NETDATA_PlayingGameProgressInfo info) => Calls.Add((nameof(PlayingGameProgressInfo), info));
            public void PayInfo(NETDATA_PayInfo info) => Calls.Add((nameof(PayInfo), info));
            public void ShowEMC(bool stop) => Calls.Add((nameof(ShowEMC), stop));
            public void PlayOver() => Calls.Add((nameof(PlayOver), null));
            public void GameState(NETENUM_GAME_STATE state) => Calls.Add((nameof(GameState), state));
            public void PrepareGame() => Calls.Add((nameof(PrepareGame), null));
            public void PlayGame() => Calls.Add((nameof(PlayGame), null));
            public void VersionInfo(NETDATA_VersionInfo info) => Calls.Add((nameof(VersionInfo), info));
            public void PlayerInfo(NETDATA_PlayerInfo info) => Calls.Add((nameof(PlayerInfo), info));
        }

        public readonly string Dir = Path.Combine(Path.GetTempPath(), "nordalio-app-" + Guid.NewGuid().ToString("N"));
        public readonly string GameA = "A" + Guid.NewGuid().ToString("N")[..6];
        public readonly AbpApplication App;
        public readonly UnitySide Unity = new();
        public readonly IRPCSend Player;
        public readonly BlockingCollection<string> NeedSend = new();

        public UnityLinkFixture()
        {
            Directory.CreateDirectory(Dir);
            App = AbpApplicationFactory.Create<LinkTestModule>(o => o.Configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["nordalio2:db"] = Path.Combine(Dir, "nordalio.db") }).Build());
            App.Initialize();
            var db = App.ServiceProvider.GetRequiredService<DBHelper>();
            File.WriteAllText(Path.Combine(Dir, GameA + ".jpg"), "");
            db.Handler(s => s.Execute(@"insert into game (Id, PicPath, Price, ""Index"") values (@a, @pa, 3.5, 1);
                insert into GameTranslation (GameCode, Name, Introduce, ThisLanID) values (@a, 'Jungle Ride', 'Into the jungle', 1);
                insert into GameClass (GameCode, ClassIndex, IsBelong) values (@a, 2, 1);
                insert into NameTranslation (Name, Translation, ThisLanID) values ('分页2', 'Action', 1);",
                new { a = GameA, pa = Path.Combine(Dir, GameA + ".jpg") }));
            db.SetVal("语言", 1);

            App.ServiceProvider.GetRequiredService<UIConnectInit>().Init();
            App.ServiceProvider.GetRequiredService<UIRpcService>().NeedSend += (s, e) => { if (e.Parent) NeedSend.Add(e.cmd); };

            var udp = new RPC_UDP(new IPEndPoint(IPAddress.Loopback, 19213), new IPEndPoint(IPAddress.Loopback, 19214));
            var util = new RPCUtil2();
            util.CreatServer<IRPCReceive>(udp, () => Unity);
            Player = util.CreatClient<IRPCSend>(udp);
        }

        public T Get<T>() => App.ServiceProvider.GetRequiredService<T>();

        public void Dispose()
        {
            App.Dispose();
            Directory.Delete(Dir, true);
        }
    }

    [Collection("card service")] // AppStates (static) is shared with the pay tests
    public class UnityLinkTests : IClassFixture<UnityLinkFixture>
    {
        private readonly UnityLinkFixture f;

        public UnityLinkTests(UnityLinkFixture f) => this.f = f;

        static T Take<T>(BlockingCollection<T> c)
        {
            Assert.True(c.TryTake(out var item, 5000), "nothing arrived");
            return item;
        }

        (string name, object arg) Call() => Take(f.Unity.Calls);

        [Fact]
        public void UnityCalls_ReachStateServiceAndSelectionAndPay()
        {
            var seen = f.Get<UnityLinkFixture.Seen>();
            f.Get<GameInit>().Init();

            f.Player.LoadGames();
            Assert.Equal("LoadGames", Take(f.NeedSend));
            Assert.True(f.Get<UIRpcService>().Connected);
            f.Player.GetReports();
            Assert.Equal("GetReports", Take(f.NeedSend));

            f.Player.SelectGame(new NETDATA_SelectGameInfo { GameCode = f.GameA, GameName = "Jungle Ride", PlayerIndexList = { true, false, true } });
            Assert.Equal("Game", Take(f.NeedSend));
            var sel = AppStates.CurrentSelected;
            Assert.Equal((f.GameA, 2, 3.5m, 7m), (sel.GameCode, sel.Players, sel.UnitPrice, sel.TotalPrice));

            f.Player.SelectPayMode(new NETDATA_PaySelectedInfo { PayMode = NETENUM_PAY_MODE.扫码支付 });
            var click = Assert.IsType<PayClickEvent>(Take(seen.Events));
            Assert.Equal((EPayType.微信, false), (click.Type, click.Exit));
            Assert.Equal((NETENUM_PAY_MODE.扫码支付, EPayType.微信), (AppStates.U3D_PayInfo.PayMode, sel.PayType));

            f.Player.PayResult(new NETDATA_PayResult { result = true });
            Assert.Equal(EMainTrigger.ReadyPlay, Assert.IsType<FSMEvent<EMainTrigger>>(Take(seen.Events)).Trigger);
            Assert.NotSame(sel, AppStates.CurrentPlay);
            Assert.Equal((f.GameA, 7m, EPayType.微信), (AppStates.CurrentPlay.GameCode, AppStates.CurrentPlay.TotalPrice, AppStates.CurrentPlay.PayType));

            f.Player.PayResult(new NETDATA_PayResult { result = false });
            Assert.True(Assert.IsType<PayClickEvent>(Take(seen.Events)).Exit);

            f.Player.SetEmail(new NETDATA_EmailInfo { EnableEmail = false, ReceiveEmailAddress = "boss@example.org", SendEmailType = EMAIL_SEND_TYPE.按周 });
            var db = f.Get<DBHelper>();
            Assert.True(SpinWait.SpinUntil(() => db.GetVal("接收邮件地址") == "boss@example.org", 5000));
            Assert.Equal((int)EMAIL_SEND_TYPE.按周, db.GetVal<int>("邮件发送类型"));
        }

        [Fact]
        public void AdapterCalls_ReachUnity_InBatches()
        {
            var adapter = f.Get<UIRpcClientAdapter>();
            f.Player.States();
            Assert.Equal("States", Take(f.NeedSend));

            adapter.LoadGames(f.Get<GameInit>().Init());
            var (name, arg) = Call();
            Assert.Equal("GameInfoList", name);
            var game = Assert.Single((List<NETDATA_GameInfo>)arg);
            Assert.Equal((f.GameA, "Jungle Ride", 3.5m, "Action"), (game.GameCode, game.GameName, game.Price, game.CategoryFlagList.Single()));
            Assert.Equal(("GameInfoSendOver", (object)1), Call());

            adapter.SendReports(Enumerable.Range(0, 150).Select(i => new NETDATA_Statistics { Name = "g" + i }).ToList());
            Assert.Equal(100, ((List<NETDATA_Statistics>)Call().arg).Count);
            Assert.Equal(50, ((List<NETDATA_Statistics>)Call().arg).Count);
            Assert.Equal(("StatisticsSendOver", (object)150), Call());

            AppStates.CurrentPlay = new SelectInfo { GameName = "Jungle Ride" };
            adapter.ShowProcess(new C_ProgressMSG_Timespan { time = TimeSpan.FromSeconds(60), now = TimeSpan.FromSeconds(15) });
            var p = Assert.IsType<NETDATA_PlayingGameProgressInfo>(Call().arg);
            Assert.Equal(("Jungle Ride", 60, 15), (p.GameName, p.Duration, p.PlayTime));

            adapter.SetOnline(1, false);
            var seat = Assert.IsType<NETDATA_PlayerInfo>(Call().arg);
            Assert.Equal((1, false), (seat.PlayerId, seat.IsOnline));
        }

        [Fact]
        public void VersionTab_AndUpdate_RaiseVerEvents_VersionTextReachesUnity()
        {
            var ver = f.Get<IUI_Server_Ver>();
            var raised = new BlockingCollection<object>();
            ver.TabChanged += (s, e) => raised.Add(e);
            ver.Update += (s, e) => raised.Add("Update");
            f.Player.ChangeTab(ETabName.Update);
            Assert.Equal(ETabName.Update, Take(raised));
            f.Player.UpdateSoftWare();
            Assert.Equal("Update", Take(raised));

            f.Get<IUI_Client_Ver>().SetVerInfo($"Local Ver : 1.2.13{Environment.NewLine}Server Ver : 1.2.14");
            var v = Assert.IsType<NETDATA_VersionInfo>(Call().arg);
            Assert.Equal(("1.2.13", "1.2.14"), (v.Local, v.Server));
        }

        [Fact]
        public void GameSettings_SetExportImport_ThenGamesResent()
        {
            var xlsx = Path.Combine(f.Dir, "games.xlsx");
            f.Player.OutPutGameSetting(xlsx);
            f.Player.SetGameSetting(new NETDATA_GameSettingPara { GameCode = f.GameA, Price = 6, Sort = 4, StarLevel = 9, Duration = 90, IsCollected = true });
            Assert.Equal("LoadGames", Take(f.NeedSend));
            var game = f.Get<GameInit>().Init().Single(o => o.GameCode == f.GameA);
            Assert.Equal((6m, 4, 5, 90, true), (game.Price, game.Index, game.Star, game.Duration, game.Favorite));

            f.Player.InputGameSetting(xlsx); // the export from before the change
            Assert.Equal("LoadGames", Take(f.NeedSend));
            game = f.Get<GameInit>().Init().Single(o => o.GameCode == f.GameA);
            Assert.Equal((3.5m, 1), (game.Price, game.Index));
        }

        [Fact]
        public void Settings_PasswordsPaymentLanguage_SavedWhereThePlayerReadsThem()
        {
            var db = f.Get<DBHelper>();
            f.Player.SetSystemSettings(new NETDATA_SystemSettings { OperatorPassword = "1111", ManagerPassword = "2222", PlayTime = 42.5f });
            f.Player.SetPaymentSettings(new NETDATA_PaymentSettings { APPID = "wxapp", KEY = "key", MACHID = "mch", CoinMoneyConversionRate = 2,
                UseGameTokens = true, EnableCoinPayment = true, EnableICCardPayment = false, EnableWXPayment = true });
            Assert.Equal(PassWordService.PWState.有管理员密码, f.Player.InputPw("2222"));
            Assert.Equal(("1111", 42.5), (db.GetVal("操作员密码"), db.GetVal<double>("播放时间")));
            Assert.Equal(("wxapp", "key", "mch", 2m), (db.GetVal("微信公众号"), db.GetVal("商户号密匙"), db.GetVal("微信商户号"), db.GetVal<decimal>("一个币多少钱")));
            Assert.Equal((true, true, false, true), (db.GetVal<bool>("使用游戏代币"), db.GetVal<bool>("使用投币"), db.GetVal<bool>("使用刷卡"), db.GetVal<bool>("使用微信支付")));
            Assert.False(db.GetVal<bool>("使用SSL")); // the mail's SSL switch is a setting of its own

            db.SetVal("语言", 0);
            f.Get<GameInit>().Init();
            f.Player.SetLanguage(new NETDATA_RPCInitPara { Languange = LANGUAGE_TYPE.English });
            Assert.Equal("LoadGames", Take(f.NeedSend));
            Assert.Equal(1, db.GetVal<int>("语言"));
            Assert.Equal("Jungle Ride", f.Get<GameInit>().AllDtos.Single(o => o.GameCode == f.GameA).Name);
        }
    }
}
