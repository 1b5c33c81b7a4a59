using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player.Services.HW.MDB;

namespace NORDALIO.Tests.Card;

// The card service runs as its own process (Card_Service2, started from the test output, UDP 19210 <-> 19211 on loopback);
// the player side is MDBHandler3 resolved as IMDBHandler the way the player's module registers it.
public sealed class CardServiceFixture : IDisposable
{
    readonly Process proc;
    readonly BlockingCollection<string> lines = new();
    public readonly IMDBHandler Mdb;
    public readonly SemaphoreSlim PayOver = new(0);

    public CardServiceFixture()
    {
        proc = Process.Start(new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "Card_Service2.exe" : "Card_Service2"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8, UseShellExecute = false,
        });
        proc.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        proc.BeginOutputReadLine();
        Line("operator");
        Mdb = new ServiceCollection().AddSingleton<IMDBHandler, MDBHandler3>().BuildServiceProvider().GetRequiredService<IMDBHandler>();
        Mdb.Init();
        Mdb.PayOver += (s, e) => PayOver.Release();
    }

    public string Line(string part)
    {
        var end = DateTime.UtcNow.AddSeconds(15);
        while (lines.TryTake(out var l, end - DateTime.UtcNow > TimeSpan.Zero ? end - DateTime.UtcNow : TimeSpan.Zero))
            if (l.Contains(part)) return l;
        throw new TimeoutException($"card service printed no line with '{part}'");
    }

    public void Tap() => proc.StandardInput.WriteLine("tap");

    public void Dispose()
    {
        proc.Kill();
        proc.WaitForExit(5000);
    }
}

// One card link per test run (MDBHandler3's UDP port binds once): the pay tests share it.
[CollectionDefinition("card service")]
public class CardServiceCollection : ICollectionFixture<CardServiceFixture> { }

[Collection("card service")]
public class CardPayTests
{
    readonly CardServiceFixture f;
    public CardPayTests(CardServiceFixture f) => this.f = f;

    [Fact]
    public void ReadyPay_then_tap_raises_PayOver()
    {
        f.Mdb.ReadyPay(12.50m);
        f.Line("PayStart 1250 cents");
        f.Tap();
        Assert.True(f.PayOver.Wait(10000));
    }

    [Fact]
    public void StopPay_cancels_the_open_payment()
    {
        f.Mdb.ReadyPay(5m);
        f.Line("PayStart 500 cents");
        f.Mdb.StopPay();
        f.Line("payment of 500 cents cancelled");
        f.Tap();
        f.Line("tap: no payment open");
        Assert.False(f.PayOver.Wait(500));
    }

    [Fact]
    public void Second_ReadyPay_while_open_replaces_the_amount()
    {
        f.Mdb.ReadyPay(12.50m);
        f.Line("PayStart 1250 cents");
        f.Mdb.ReadyPay(3m);
        f.Line("PayStart 300 cents");
        f.Tap();
        f.Line("card paid 300 cents");
        Assert.True(f.PayOver.Wait(10000));
        f.Tap();
        f.Line("tap: no payment open");
        Assert.False(f.PayOver.Wait(500));
    }
}
