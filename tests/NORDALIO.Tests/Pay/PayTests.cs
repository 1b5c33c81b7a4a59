using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using NORDALIO.General.Application.RPC;
using NORDALIO.Player._U3D;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.QH.Worker;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.EMail;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.HW.MDB;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Mappers;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.RPC;
using NORDALIO.Tests.Board;
using NORDALIO.Tests.Card;
using Senparc.Weixin.TenPay.V3;
using Volo.Abp;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Pay;

[DependsOn(typeof(PayMentModule_U3d), typeof(DataBaseModule), typeof(LanModule), typeof(MapperModule), typeof(GameModuleV2), typeof(EmailModule2),
    typeof(AbpEventBusModule), typeof(AbpBackgroundWorkersQuartzModule))]
public class PayTestModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddSingleton<MainTriggers>();
        // UIModule's registrations that the pay part uses; its link (IRPCReceive) comes from PayRig on free ports,
        // since UIModule's fixed 19214/19213 are bound for good by the Unity link tests.
        context.Services.AddSingleton<UIRpcService>();
        context.Services.AddSingleton<UIRpcClientAdapter>();
        context.Services.AddSingleton<IUI_Client_Pay>(s => s.GetRequiredService<UIRpcClientAdapter>());
    }
}

// Where the player's state machine hears FSMEvent<EMainTrigger>.
public class MainTriggers : ILocalEventHandler<FSMEvent<EMainTrigger>>
{
    public readonly BlockingCollection<EMainTrigger> Got = new();
    public Task HandleEventAsync(FSMEvent<EMainTrigger> e) { Got.Add(e.Trigger); return Task.CompletedTask; }
}

// The pay part as the Unity-UI player joins it (PayMentModule_U3d, the Unity UI adapter, the store) on a temporary store, built once per
// test run: the card link is the card tests' MDBHandler3, whose UDP port binds once. The test is the Unity UI (Ui) and the guest at the
// card reader (the card service's operator channel).
public sealed class PayRig
{
    static PayRig rig;
    public static PayRig Get(CardServiceFixture card) => rig ??= new PayRig(card);

    public readonly IServiceProvider Sp;
    public readonly UdpClient Ui = new(new IPEndPoint(IPAddress.Loopback, 0)) { Client = { ReceiveTimeout = 10000 } };

    PayRig(CardServiceFixture card)
    {
        var db = Path.Combine(Directory.CreateTempSubdirectory("nordalio-pay-").FullName, "nordalio.db");
        var app = AbpApplicationFactory.Create<PayTestModule>(o =>
        {
            o.Configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> { ["nordalio2:db"] = db }).Build();
            o.Services.AddSingleton(card.Mdb);
            o.Services.AddSingleton(new RPCUtil2().CreatClient<IRPCReceive>(new RPC_UDP(new IPEndPoint(IPAddress.Loopback, 0), (IPEndPoint)Ui.Client.LocalEndPoint)));
        });
        app.Initialize();
        Sp = app.ServiceProvider;
        Sp.GetRequiredService<DBHelper>().SetVal("一个币多少钱", 5m);
    }
}

// In the card service's collection: the card link is shared, and AppStates (static) is not touched by the Unity link tests meanwhile.
[Collection("card service")]
public class PayTests
{
    readonly CardServiceFixture card;
    readonly PayRig rig;
    readonly UIRpcService ui;
    readonly MainTriggers triggers;

    public PayTests(CardServiceFixture card)
    {
        this.card = card;
        rig = PayRig.Get(card);
        ui = rig.Sp.GetRequiredService<UIRpcService>();
        triggers = rig.Sp.GetRequiredService<MainTriggers>();
        while (triggers.Got.TryTake(out _)) { }
        while (rig.Ui.Available > 0) { IPEndPoint from = null; rig.Ui.Receive(ref from); }
        // a game for 30 chosen, nothing paid yet
        AppStates.Pay.Pay(AppStates.Pay.CurrentMoney);
        AppStates.CurrentSelected.GameName = "过山车";
        AppStates.CurrentSelected.TotalPrice = 30;
    }

    // The next PayInfo the Unity UI gets that matches.
    JObject PayInfo(Func<JObject, bool> match)
    {
        while (true)
        {
            IPEndPoint from = null;
            var msg = JObject.Parse(Encoding.UTF8.GetString(rig.Ui.Receive(ref from)));
            if ((string)msg["name"] == "PayInfo" && match((JObject)msg["args"][0])) return (JObject)msg["args"][0];
        }
    }

    [Fact]
    public void Coins_from_the_board_count_at_the_coin_value()
    {
        using var board = new BoardRig();
        var bus = rig.Sp.GetRequiredService<ILocalEventBus>();
        board.Hw.Coin += (s, e) => bus.PublishAsync(new PayMentEvent { Message = "Local coin", Coin = e }); // as StateService does

        board.Board.Command("coin 2");
        var info = PayInfo(o => (decimal)o["AmountPaid"] == 10);
        Assert.Equal((2, 6), ((int)info["AmountCoins"], (int)info["NeedCoins"]));
        Assert.Equal(2, AppStates.Pay.CurrentCoin);
    }

    [Fact]
    public void Card_pays_the_remaining_amount_when_tapped()
    {
        AppStates.Pay.Income(10);
        ui.SelectPayMode(new NETDATA_PaySelectedInfo { PayMode = NETENUM_PAY_MODE.刷卡支付 });
        card.Line("PayStart 2000 cents");
        card.Tap();
        Assert.Equal(NETENUM_PAY_MODE.刷卡支付, PayInfo(o => (decimal)o["AmountPaid"] == 30)["PayMode"].ToObject<NETENUM_PAY_MODE>());
        Assert.Equal(30, AppStates.Pay.CurrentMoney);
        Assert.True(card.PayOver.Wait(5000));
    }

    [Fact]
    public void WeChat_shows_the_QR_adds_nothing_while_unpaid_and_the_amount_once_paid()
    {
        var wx = rig.Sp.GetRequiredService<WXPaymentServer>();
        ui.SelectPayMode(new NETDATA_PaySelectedInfo { PayMode = NETENUM_PAY_MODE.扫码支付 });
        var left = (string)PayInfo(o => o["QRCode"].Type == JTokenType.String)["QRCode"];
        Assert.StartsWith("weixin://wxpay/", left);
        Thread.Sleep(5500); // the server's first look at the order (every 5 s)
        Assert.Equal(0, AppStates.Pay.CurrentMoney);

        ui.PayResult(new NETDATA_PayResult { result = false }); // that guest leaves; the next one picks WeChat and pays
        ui.SelectPayMode(new NETDATA_PaySelectedInfo { PayMode = NETENUM_PAY_MODE.扫码支付 });
        PayInfo(o => (string)o["QRCode"] != left);
        Assert.True(TenPayV3.SetPaid(wx.CurrentPayBllNum));
        PayInfo(o => (decimal)o["AmountPaid"] == 30);
        Thread.Sleep(2000); // the left order's poll, had it gone on, would find this one paid too
        Assert.Equal(30, AppStates.Pay.CurrentMoney);
        Assert.False(wx.IsWxPaying);
    }

    [Fact]
    public void Leaving_the_pay_stops_card_and_WeChat_and_frees_the_player()
    {
        var wx = rig.Sp.GetRequiredService<WXPaymentServer>();
        ui.SelectPayMode(new NETDATA_PaySelectedInfo { PayMode = NETENUM_PAY_MODE.刷卡支付 });
        card.Line("PayStart 3000 cents");
        ui.SelectPayMode(new NETDATA_PaySelectedInfo { PayMode = NETENUM_PAY_MODE.扫码支付 });
        var order = wx.CurrentPayBllNum;

        ui.PayResult(new NETDATA_PayResult { result = false });
        card.Line("payment of 3000 cents cancelled");
        Assert.False(wx.IsWxPaying);
        Assert.False(TenPayV3.SetPaid(order)); // closed
        Assert.True(triggers.Got.TryTake(out var t, 5000));
        Assert.Equal(EMainTrigger.NeedFree, t);
    }
}
