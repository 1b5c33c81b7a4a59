using System.Collections.Concurrent;
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player._Config;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.HW;
using NORDALIO.Player.Services.HW.MDB;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Board;

// The board part as the player's MainModule registers it, settings bound by OptionsModule (nordalio2:hw).
// IMDBHandler: the serial MDBHandler (the card link MDBHandler3 has its own tests and UDP ports).
[DependsOn(typeof(OptionsModule))]
public class BoardTestModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddSingleton<HWRPC>();
        context.Services.AddSingleton<ShadowCtrlPKG>();
        context.Services.AddSingleton<IMDBHandler, MDBHandler>();
    }
}

// A pseudo-terminal pair (socat): the control board stand-in on one end, the player's HWRPC on the other.
public sealed class BoardRig : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("nordalio-board-").FullName;
    readonly Process socat;
    readonly AbpApplication app;
    public readonly HWRPC Hw;
    public readonly ControlBoard Board;
    public readonly BlockingCollection<bool> Emc = new();

    public BoardRig(params (string, string)[] settings)
    {
        string b = Path.Combine(dir, "board"), p = Path.Combine(dir, "player");
        socat = Process.Start("socat", $"pty,raw,echo=0,link={b} pty,raw,echo=0,link={p}");
        for (int i = 0; i < 50 && !(File.Exists(b) && File.Exists(p)); i++) Thread.Sleep(100);
        app = TestApp.Start<BoardTestModule>(settings.Select(s => ("nordalio2:hw:" + s.Item1, s.Item2)).Append(("nordalio2:hw:com_name", p)).ToArray());
        Hw = app.ServiceProvider.GetRequiredService<HWRPC>();
        Hw.Init();
        Hw.EMCRecived += (s, e) => Emc.Add(e);
        Board = new ControlBoard(b, TextWriter.Null);
        // the player opens its port in the background: the board reports its inputs until the player hears it
        for (int i = 0; i < 50 && Emc.Count == 0; i++) { Board.Command("emc off"); Thread.Sleep(100); }
        Assert.True(Emc.Count > 0, "the player never read the board");
        while (Emc.TryTake(out _)) { }
    }

    public static T Next<T>(BlockingCollection<T> c, int ms = 3000)
    {
        Assert.True(c.TryTake(out var v, ms), "nothing arrived in time");
        return v;
    }

    public void Dispose()
    {
        Board.Dispose();
        app.Dispose();
        socat.Kill();
        socat.WaitForExit(2000);
        Directory.Delete(dir, true);
    }
}

public class BoardTests
{
    [Fact]
    public void Coin_carries_the_amount_is_acknowledged_and_a_repeated_record_counts_once()
    {
        using var rig = new BoardRig();
        var coins = new BlockingCollection<int>();
        rig.Hw.Coin += (s, e) => coins.Add(e);

        rig.Board.Command("coin 2");
        Assert.Equal(2, BoardRig.Next(coins));
        Assert.Equal(new byte[] { 0xAA, 0xAA, 0, 8, 0x2D, 1, 0, 2, 0, 0, 0xEE, 0xEE }, BoardRig.Next(rig.Board.Received));

        rig.Board.Command("resend");
        rig.Board.Command("coin 1");
        Assert.Equal(1, BoardRig.Next(coins));
        Assert.Equal(2, BoardRig.Next(rig.Board.Received)[5]);
        Assert.Empty(coins);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Emergency_stop_pressed_then_released(bool reverse)
    {
        using var rig = new BoardRig(("emc_reverse", reverse.ToString()));
        rig.Board.Command("emc on");
        Assert.Equal(!reverse, BoardRig.Next(rig.Emc));
        rig.Board.Command("emc off");
        Assert.Equal(reverse, BoardRig.Next(rig.Emc));
    }

    [Fact]
    public void Knob_turns_and_presses_reach_their_events()
    {
        using var rig = new BoardRig(("KnobSensitivity", "2"));
        var got = new BlockingCollection<string>();
        rig.Hw.CtrlRight += (s, e) => got.Add("right " + e);
        rig.Hw.CtrlLeft += (s, e) => got.Add("left " + e);
        rig.Hw.Btn_Preesed += (s, e) => got.Add("pressed");
        rig.Hw.Btn_DoublePreesed += (s, e) => got.Add("double");
        rig.Hw.Btn_LongPreesed += (s, e) => got.Add("long");

        rig.Board.Command("right 6");
        Assert.Equal("right 3", BoardRig.Next(got));
        rig.Board.Command("left 4");
        Assert.Equal("left 2", BoardRig.Next(got));
        rig.Board.Command("click");
        Assert.Equal("pressed", BoardRig.Next(got));
        rig.Board.Command("click");
        rig.Board.Command("click");
        Assert.Equal("double", BoardRig.Next(got));
        rig.Board.Command("press");
        Assert.Equal("long", BoardRig.Next(got));
        rig.Board.Command("release");
    }

    // The other two knob-button controllers beside ButtonController4, on the same press/release states.
    [Fact]
    public void Button_controllers_tell_clicks_from_double_clicks()
    {
        var got = new ConcurrentQueue<string>();
        var b = new ButtonController();
        b.Btn_Preesed += (s, e) => got.Enqueue("pressed");
        b.Btn_DoublePreesed += (s, e) => got.Enqueue("double");
        b.Btn_LongPreesed += (s, e) => got.Enqueue("long");
        foreach (var state in new[] { true, false, true, false }) b.OnButtonStateChanged(state);
        Thread.Sleep(600);
        b.OnButtonStateChanged(true);
        b.OnButtonStateChanged(false);
        Assert.Equal(new[] { "pressed", "double", "pressed" }, got);

        got.Clear();
        var b3 = new ButtonController3();
        b3.Btn_Preesed += (s, e) => got.Enqueue("pressed");
        b3.Btn_DoublePreesed += (s, e) => got.Enqueue("double");
        b3.Btn_LongPreesed += (s, e) => got.Enqueue("long");
        foreach (var state in new[] { true, false, true }) b3.OnButtonStateChanged(state);
        Thread.Sleep(700); // the second press held past the double-click time (0.5 s)
        b3.OnButtonStateChanged(false);
        Thread.Sleep(700);
        Assert.Equal(new[] { "double" }, got);
    }

    [Fact]
    public void A_frame_whose_tail_comes_later_is_not_lost()
    {
        var pkg = new ShadowCtrlPKG();
        var frames = new BlockingCollection<byte[]>();
        pkg.PackageRecive += (s, e) => frames.Add(e);
        pkg.Start();
        byte[] coin = [0xAA, 0xAA, 0, 8, 0x2D, 1, 0, 2, 0, 0, 0xEE, 0xEE];
        pkg.HandleData(this, coin[..10]);
        Thread.Sleep(100);
        pkg.HandleData(this, coin[10..]);
        Assert.Equal(coin, BoardRig.Next(frames));
    }
}
