using Microsoft.Extensions.DependencyInjection;
using NormalModels;
using NORDALIO.General.Application;
using NORDALIO.General.Share;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services;
using Volo.Abp;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Records
{
    [DependsOn(typeof(AbpEventBusModule), typeof(ConfigHandlerModule), typeof(ReplayModuleV2))]
    public class ReplayTestModule : AbpModule { }

    // The game in play is kept in app.json; each "start" is a new application reading it.
    [Collection("app.json")]
    public class ReplayTests
    {
        private static AbpApplication Start(out ReplayInfoService r)
        {
            var app = AbpApplicationFactory.Create<ReplayTestModule>();
            app.Initialize();
            r = app.ServiceProvider.GetRequiredService<ReplayInfoService>();
            return app;
        }

        private static void Playing(ReplayInfoService r, DateTime began)
        {
            r.playingDto = new UIRPC_Client.GameLoadDto { GameCode = "E017", Name = "丛林" };
            r.playingReport = new PlayReport { Id = 12, GameCode = "E017", GameName = "丛林", CreatedTime = began, PlayPeople = 2, PayType = EPayType.刷卡 };
            r.SavePlayingReport();
        }

        [Fact]
        public void Crash_ResumedOnNextStart_StoppedOrTooOldIgnored()
        {
            var file = Path.GetFullPath(AbpApplicationCreationOptions.ConfigurationFile);
            var before = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                var began = DateTime.Now.AddMinutes(-3);
                using (Start(out var r))
                {
                    Playing(r, began); // then the program dies
                }

                using (Start(out var r))
                {
                    r.Check();
                    Assert.True(r.LastIsPlay);
                    Assert.Equal(("E017", "丛林"), (r.playingDto.GameCode, r.playingDto.Name));
                    Assert.Equal((12, "E017", "丛林", 2, EPayType.刷卡, began), (r.playingReport.Id, r.playingReport.GameCode, r.playingReport.GameName, r.playingReport.PlayPeople, r.playingReport.PayType, r.playingReport.CreatedTime));
                    r.StopPlay(); // the game ends normally
                }

                using (var app = Start(out var r))
                {
                    r.Check();
                    Assert.False(r.LastIsPlay);

                    Playing(r, began); // a game that died two days ago
                    app.ServiceProvider.GetRequiredService<ILocalEventBus>()
                        .PublishAsync(new SetConfigDto { Name = "nordalio2.replay.Time", Value = DateTime.Now.AddDays(-2) }, false).Wait();
                }

                using (Start(out var r))
                {
                    r.Check();
                    Assert.False(r.LastIsPlay);
                    Assert.Null(r.playingReport);
                }
            }
            finally
            {
                if (before == null) File.Delete(file); else File.WriteAllText(file, before);
            }
        }
    }
}
