using System.Collections.Concurrent;
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.GameHandlers;
using NORDALIO.Stubs.Seats;
using Volo.Abp;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Seats
{
    /// <summary>What the state machine receives from the seats.</summary>
    public class FsmRecorder : ILocalEventHandler<FSMEvent<EMainTrigger>>
    {
        public ConcurrentQueue<FSMEvent<EMainTrigger>> Events { get; } = new();

        public Task HandleEventAsync(FSMEvent<EMainTrigger> eventData)
        {
            Events.Enqueue(eventData);
            return Task.CompletedTask;
        }
    }

    /// <summary>What the UI is told of the seats.</summary>
    public class OnlineRecorder : IUI_Client_Net
    {
        public ConcurrentQueue<(int, bool)> Calls { get; } = new();
        public void SetOnline(int num, bool connected) => Calls.Enqueue((num, connected));
    }

    /// <summary>The player's seat part as the U3D root joins it: NetModule2, the data module, GAMERPC.</summary>
    [DependsOn(typeof(AbpEventBusModule), typeof(DataBaseModule), typeof(NetModule2))]
    public class SeatsTestModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<GAMERPC>();
            context.Services.AddSingleton<FsmRecorder>();
            context.Services.AddSingleton<OnlineRecorder>();
            context.Services.AddSingleton<IUI_Client_Net>(s => s.GetRequiredService<OnlineRecorder>());
        }
    }

    /// <summary>One player host for the collection, on loopback (the multicast group joined on 127.0.0.1).</summary>
    public class SeatsFixture : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "seats-" + Guid.NewGuid().ToString("N"));
        readonly AbpApplication app;

        public SeatsFixture()
        {
            app = TestApp.Start<SeatsTestModule>(("nordalio2:net:LocalIP", "127.0.0.1"), ("nordalio2:net:Multicast", "239.1.1.1:11001"),
                ("nordalio2:db", Path.Combine(dir, "t.db")));
            Assert.True(Get<NetInit>().Init());
        }

        public T Get<T>() => app.ServiceProvider.GetRequiredService<T>();
        public Host Host => Get<Host>();
        public FsmRecorder Fsm => Get<FsmRecorder>();
        public ConcurrentQueue<(int, bool)> Online => Get<OnlineRecorder>().Calls;

        /// <summary>Seats M16n on 127.0.0.(10+n), searching the multicast group.</summary>
        public Seat[] StartSeats(params int[] nums)
        {
            var seats = nums.Select(n => new Seat($"M16{n}", IPAddress.Parse($"127.0.0.{10 + n}"), IPEndPoint.Parse("239.1.1.1:11001"))
            {
                SearchEvery = TimeSpan.FromMilliseconds(200),
                Tick = TimeSpan.FromMilliseconds(200),
                FilmLength = TimeSpan.FromSeconds(30),
            }).ToArray();
            foreach (var s in seats) s.Start();
            return seats;
        }

        /// <summary>Switches the seats off and waits until the host sees none online.</summary>
        public void Drop(Seat[] seats)
        {
            foreach (var s in seats) s.Dispose();
            WaitFor(() => Host.GetOnlineCharts.Length == 0);
        }

        public static void WaitFor(Func<bool> cond, int ms = 5000) => Assert.True(TestApp.Wait(cond, ms));

        public void Dispose()
        {
            app.Dispose();
            try { Directory.Delete(dir, true); } catch { }
        }
    }

    [CollectionDefinition("Seats")]
    public class SeatsCollection : ICollectionFixture<SeatsFixture>
    {
    }
}
