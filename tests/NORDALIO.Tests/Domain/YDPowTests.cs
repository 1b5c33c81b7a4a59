using NORDALIO.General.Domain.YDComputerPower;

namespace NORDALIO.Tests.Domain;

public class YDPowTests
{
    [Fact]
    public void PowerBankFrame_ThroughYDDataPkg_ToYDPowInfo()
    {
        // 77 0D xx 9D V0-3 T0-3 CHG SUM, SUM = byte sum of bytes 1..12
        var frame = new List<byte> { 0x77, 0x0D, 0x01, 0x9D };
        frame.AddRange(BitConverter.GetBytes(22.0f));
        frame.AddRange(BitConverter.GetBytes(25.5f));
        frame.Add(0xFF);
        frame.Add((byte)frame.Skip(1).Sum(b => b));

        var pkg = new YDDataPkg();
        byte[] got = null;
        using var done = new ManualResetEventSlim();
        pkg.PackageRecive += (s, b) => { got = b; done.Set(); };
        pkg.HandleData(this, new byte[] { 0x00 }.Concat(frame).ToArray()); // leading junk byte is skipped
        pkg.Start();
        Assert.True(done.Wait(TimeSpan.FromSeconds(5)));

        var info = new YDPowInfo();
        Assert.True(info.Init(got));
        Assert.Equal(22.0f, info.Voltage);
        Assert.Equal((22.0f - 18.22f) / 4.7800007f, info.Power);
        Assert.Equal(25.5f, info.Tem);
        Assert.Equal(EYDChargePower.Charge, info.ChargePower);
    }

    class CountingPkg : YDDataPkg
    {
        public int Calls;
        protected override bool UnPkg(System.Collections.Concurrent.ConcurrentQueue<byte> bufs, out byte[] buf) { Interlocked.Increment(ref Calls); return base.UnPkg(bufs, out buf); }
    }

    [Fact]
    public void HalfAFrame_WaitsForTheRest_WithoutSpinning()
    {
        var pkg = new CountingPkg();
        using var done = new ManualResetEventSlim();
        pkg.PackageRecive += (s, b) => done.Set();
        pkg.Start();
        pkg.HandleData(this, new byte[] { 0x77, 0x0D, 0x01, 0x9D });
        Thread.Sleep(300);
        Assert.InRange(pkg.Calls, 0, 10); // not round and round on the four bytes
        pkg.HandleData(this, new byte[8].Append((byte)0xFF).Append(unchecked((byte)(0x0D + 0x01 + 0x9D + 0xFF))).ToArray());
        Assert.True(done.Wait(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public void CalPow_AveragesReadingsOfTheLastMinute()
    {
        CalPow.Cal(10f);
        Assert.Equal(15f, CalPow.Cal(20f));
    }
}
