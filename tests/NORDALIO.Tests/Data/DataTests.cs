using Dapper;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Excels;
using NORDALIO.Player.Services.Games;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Data
{
    // The game list and the game settings on a store in a temporary folder, through DataBaseModule/GameModuleV2.
    // Config/GameInfo.json is the process's (current folder), so game codes are new on every run,
    // and the tests run in the collection of UnityLinkTests, which writes it too (SetGameSetting).
    [Collection("card service")]
    public class DataTests : IDisposable
    {
        [DependsOn(typeof(GameModuleV2))]
        public class DataTestModule : AbpModule { }

        private readonly string dir = Path.Combine(Path.GetTempPath(), "nordalio-data-" + Guid.NewGuid().ToString("N"));
        private readonly AbpApplication app;
        private readonly DBHelper db;
        private readonly string a = "A" + Guid.NewGuid().ToString("N")[..6], b = "B" + Guid.NewGuid().ToString("N")[..6], c = "C" + Guid.NewGuid().ToString("N")[..6];

        public DataTests()
        {
            Directory.CreateDirectory(dir);
            app = TestApp.Start<DataTestModule>(("nordalio2:db", Path.Combine(dir, "nordalio.db")));
            db = app.ServiceProvider.GetRequiredService<DBHelper>();
            File.WriteAllText(Path.Combine(dir, a + ".jpg"), "");
            File.WriteAllText(Path.Combine(dir, b + ".jpg"), "");
            db.Handler(s => s.Execute(@"insert into game (Id, PicPath, Price, ""Index"") values (@a, @pa, 3.5, 2), (@b, @pb, null, 1), (@c, @pc, 1, 3);
                insert into GameTranslation (GameCode, Name, Introduce, ThisLanID) values (@a, 'Jungle Ride', 'Into the jungle', 1), (@a, '丛林', '丛林探险', 0);
                insert into GameClass (GameCode, ClassIndex, IsBelong) values (@a, 2, 1), (@b, 3, 0);
                insert into NameTranslation (Name, Translation, ThisLanID) values ('分页2', 'Action', 1);
                insert into PlayReport (GameCode, PlayTime) values (@a, 60), (@a, 0);",
                new { a, b, c, pa = Path.Combine(dir, a + ".jpg"), pb = Path.Combine(dir, b + ".jpg"), pc = Path.Combine(dir, c + ".jpg") }));
            db.SetVal("语言", 1);
            db.SetVal("游戏单价", 8m);
        }

        public void Dispose()
        {
            app.Dispose();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void GameList_TranslatedPricedAndConfigured_GameWithoutPictureLeftOut()
        {
            var games = app.ServiceProvider.GetRequiredService<GameInit>();
            GameConfigUtil.Input(new() { [a] = new GameExtInfo { Stars = 4, Time = 125, Tips = new[] { "fast", "dark" } } });
            games.SetFavorite(a, true);

            var list = games.Init();

            Assert.Equal(new[] { a, b }, list.Select(o => o.GameCode).OrderBy(o => o));
            var ga = list.Single(o => o.GameCode == a);
            var gb = list.Single(o => o.GameCode == b);
            Assert.Equal(("Jungle Ride", "Into the jungle", 3.5m, "3.5 元"), (ga.Name, ga.Info, ga.Price, ga.PriceStr));
            Assert.Equal((b, 8m, "8 元"), (gb.Name, gb.Price, gb.PriceStr));
            Assert.Equal((4, 125, "02:05", "fast,dark"), (ga.Star, ga.Duration, ga.GameTime, string.Join(",", ga.Tips)));
            Assert.Equal((true, "Action", 1), (ga.Favorite, ga.Types, ga.Recommend));
            Assert.Equal((false, "", 1), (gb.Favorite, gb.Types, gb.Star));
            Assert.Equal(Path.Combine(dir, a + ".jpg"), ga.Img);
            Assert.Contains(a, File.ReadAllText(Path.Combine(Environment.CurrentDirectory, "Config", "GameInfo.json")));

            games.CurrentIndex = Array.IndexOf(list, gb); // the shown game, not yet a favourite
            games.SetFavorite(true);
            Assert.True(gb.Favorite);
            Assert.True(games.Init().Single(o => o.GameCode == b).Favorite);
        }

        [Fact]
        public void Store_from_before_the_own_WeChat_pay_setting_keeps_its_choice()
        {
            var old = Path.Combine(dir, "old.db");
            new DBHelper(old).Handler(c => c.Execute("delete from MainInfo where Name='使用微信支付'; insert into MainInfo (Name, Val) values ('使用SSL', 'True')"));
            Assert.True(new DBHelper(old).GetVal<bool>("使用微信支付"));

            db.SetVal("使用SSL", true); // the mail's SSL, set after the first start
            Assert.False(new DBHelper(Path.Combine(dir, "nordalio.db")).GetVal<bool>("使用微信支付"));
        }

        [Fact]
        public void GameSettings_SetSearchExportImport_BadCellRowLeft()
        {
            var helper = app.ServiceProvider.GetRequiredService<GamePriceInptOutputHelper>();
            db.UpdatePrice(a, 6f);
            db.UpdateSorting(a, 7);
            GameConfigUtil.SetStars(a, 5);
            GameConfigUtil.SetTime(a, 90);

            var found = (List<NORDALIO.Player.UI.Tools.GameSettingDto_VM>)typeof(GamePriceInptOutputHelper)
                .GetMethod("GetData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, new[] { typeof(string) })
                .Invoke(helper, new object[] { "jungle" });
            Assert.Equal(a, Assert.Single(found).GameCode);

            var xlsx = Path.Combine(dir, "games.xlsx");
            helper.Ui_OutPutGameSetting(null, xlsx);
            var rows = new ExcelHanlder(xlsx).GetExcelData(0);
            Assert.Equal("Content code", rows[0][0]);
            Assert.Equal(new[] { a, "Jungle Ride", "6", "5", "7", "90" }, rows.Single(r => r[0] == a).Take(6));
            Assert.Equal(4, rows.Count);

            rows.Single(r => r[0] == a).RemoveRange(2, 4);
            rows.Single(r => r[0] == a).InsertRange(2, new[] { "9.5", "2", "1", "30" });
            new ExcelHanlder(xlsx).SetExcelData(rows.Select(r => r.Select(x => x ?? "").ToList()).ToList());
            helper.Ui_InputGameSetting(null, xlsx);
            var game = db.GetGames().Single(o => o.Id == a);
            Assert.Equal((9.5f, 1, 2, 30), (game.Price, game.Index, GameConfigUtil.GetStars(a), GameConfigUtil.GetTime(a)));

            rows.Single(r => r[0] == b)[2] = "4";
            rows.Single(r => r[0] == c)[2] = "abc";
            new ExcelHanlder(xlsx).SetExcelData(rows.Select(r => r.Select(x => x ?? "").ToList()).ToList());
            helper.Ui_InputGameSetting(null, xlsx);
            Assert.Equal((4f, 1f), (db.GetGames().Single(o => o.Id == b).Price, db.GetGames().Single(o => o.Id == c).Price)); // the row with the bad cell is left as it was
        }
    }
}
