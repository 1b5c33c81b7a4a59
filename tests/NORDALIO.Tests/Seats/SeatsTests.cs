using System.Net.Sockets;
using System.Text;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.GameHandlers;
using NORDALIO.Stubs.Seats;
using static NORDALIO.Tests.Seats.SeatsFixture;

namespace NORDALIO.Tests.Seats
{
    [Collection("Seats")]
    public class SeatsTests : IDisposable
    {
        readonly SeatsFixture f;
        Seat[] seats = new Seat[0];

        public SeatsTests(SeatsFixture f)
        {
            this.f = f;
            f.Fsm.Events.Clear();
        }

        public void Dispose() => f.Drop(seats);

        void Link()
        {
            seats = f.StartSeats(1, 2);
            WaitFor(() => f.Host.GetOnlineCharts.OrderBy(o => o).SequenceEqual(new[] { 1, 2 }));
        }

        /// <summary>Seats 1 and 2 linked, then seat 2 switched off and linked again by hand: a raw TCP client from its address.</summary>
        TcpClient Seat2ByHand()
        {
            Link();
            seats[1].Dispose();
            WaitFor(() => !f.Host.IsOnline(new MachineName("M162")));
            var raw = new TcpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Parse("127.0.0.12"), 0));
            raw.Connect("127.0.0.1", 12001);
            WaitFor(() => f.Host.IsOnline(new MachineName("M162")));
            return raw;
        }

        List<object> Args(EMainTrigger t) => f.Fsm.Events.Where(o => o.Trigger == t).Select(o => o.Arg).ToList();

        [Fact]
        public void Two_seats_find_the_host_and_link()
        {
            var changes = new List<bool>();
            EventHandler<bool> h = (s, e) => { lock (changes) changes.Add(e); };
            f.Host.ConnectedChanged += h;
            Link();
            WaitFor(() => { lock (changes) return changes.Contains(true); });
            Assert.All(seats, o => Assert.True(o.Linked));
            f.Host.ConnectedChanged -= h;
        }

        [Fact]
        public void Prepare_reaches_both_seats_with_film_and_play_time_and_each_answers_ready()
        {
            var db = f.Get<DBHelper>();
            db.SetVal("播放时间", 42.5);
            db.SetVal("语言", 1);
            Link();

            f.Get<GAMERPC>().Prepare(new List<bool> { true, true }, "G007");

            WaitFor(() => seats.All(o => o.State == SeatState.Ready));
            Assert.All(seats, o => Assert.Equal(("G007", 42.5, 1), (o.Film, o.PlayTime, o.LanguageId)));
            WaitFor(() => Args(EMainTrigger.ReadyGO).Count == 2);
            Assert.Equal(new object[] { 0, 1 }, Args(EMainTrigger.ReadyGO).OrderBy(o => o));
        }

        [Fact]
        public void PlaySync_starts_both_seats_and_Stop_stops_all()
        {
            f.Get<DBHelper>().SetVal("播放时间", 0);
            Link();
            var game = f.Get<GAMERPC>();

            game.PlaySync("G007", new List<int> { 0, 1 });
            WaitFor(() => seats.All(o => o.State == SeatState.Playing && o.Film == "G007"));

            game.Stop();
            WaitFor(() => seats.All(o => o.State == SeatState.Stopped));
            Thread.Sleep(300);
            var n = Args(EMainTrigger.CurrentPlay).Count;
            Thread.Sleep(500);
            Assert.Equal(n, Args(EMainTrigger.CurrentPlay).Count);
        }

        [Fact]
        public void Progress_and_end_reach_the_state_machine_as_CurrentPlay_and_PlayTimeout()
        {
            f.Get<DBHelper>().SetVal("播放时间", 1);
            Link();

            f.Get<GAMERPC>().PlaySync("G007", new List<int> { 0, 1 });

            WaitFor(() => Args(EMainTrigger.PlayTimeout).Count == 2);
            var progress = Args(EMainTrigger.CurrentPlay).Cast<C_ProgressMSG_Timespan>().ToList();
            Assert.NotEmpty(progress);
            Assert.All(progress, o => Assert.Equal(TimeSpan.FromSeconds(1), o.time));
            Assert.Contains(progress, o => o.GetPercentage() == 100);
            Assert.All(seats, o => Assert.Equal(SeatState.Ended, o.State));
        }

        [Fact]
        public void A_seat_that_drops_is_seen_offline_and_the_UI_told()
        {
            Link();
            WaitFor(() => f.Online.Contains((0, true)) && f.Online.Contains((1, true)));
            f.Online.Clear();
            var changes = new List<bool>();
            f.Host.ConnectedChanged += (s, e) => { lock (changes) changes.Add(e); };

            seats[1].Dispose();

            WaitFor(() => !f.Host.IsOnline(new MachineName("M162")));
            Assert.Equal(new[] { 1 }, f.Host.GetOnlineCharts);
            WaitFor(() => { lock (changes) return changes.Contains(false); });
            WaitFor(() => f.Online.Contains((1, false)));
        }

        [Fact]
        public void A_seat_that_links_again_stays_online()
        {
            using var first = Seat2ByHand();
            f.Online.Clear();

            using var again = new TcpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Parse("127.0.0.12"), 0));
            again.Connect("127.0.0.1", 12001);
            WaitFor(() => first.Client.Poll(0, SelectMode.SelectRead)); // the host closed the old link
            Thread.Sleep(300);
            Assert.DoesNotContain((1, false), f.Online);
            Assert.True(f.Host.Send(new MachineName("M162"), new BaseEventArg<EAppCmd>(EAppCmd.Stopplaying)));
        }

        /// <summary>Two packets in one TCP read: the second is handed on with its seat too (ReadyGO needs the seat).</summary>
        [Fact]
        public void Packets_arriving_together_each_reach_the_state_machine_with_their_seat()
        {
            using var raw = Seat2ByHand();

            var progress = new Packet(Cmd.Broadcastpace, "{\"time\":\"00:00:10\",\"now\":\"00:00:01\"}", "M162").ToBytes();
            var ready = new Packet(Cmd.Readytoplayfromthemachine, "G007", "M162").ToBytes();
            raw.GetStream().Write(progress.Concat(ready).ToArray());

            WaitFor(() => Args(EMainTrigger.ReadyGO).Count == 1);
            Assert.Equal(1, Args(EMainTrigger.ReadyGO)[0]);
            Assert.Single(Args(EMainTrigger.CurrentPlay));
        }
    }
}
