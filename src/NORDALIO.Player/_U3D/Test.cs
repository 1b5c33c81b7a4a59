/*
 * Listens for plain-text UDP commands on port 17002 and turns them into local events or database
 * cleanups, and wires the UI RPC link over a shared static RPC_UDP. Test only gets its
 * dependencies in the constructor and does nothing until Start is called. Each datagram is decoded
 * as UTF-8, lower-cased and matched against fixed command words. UIConnectInit needs its static
 * udp field assigned before Init runs. Init ties tracing to DebugConfig, logs receive errors,
 * forwards UIRpcService send requests to the adapter and registers the service as the RPC server.
 */
using Dapper;
using Quartz;
using NORDALIO.General.Application.RPC;
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.QH.Worker;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.EMail;
using NORDALIO.Player.Services.HW;
using NORDALIO.Player.Services.Options;
using NORDALIO.Player.QH;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Net;
using System.Text;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;

namespace NORDALIO.Player._U3D
{
    internal class Test
    {
        private readonly DBHelper db;
        private readonly Host host;
        private readonly IFSMTrigger<EMainTrigger> fsm;
        private readonly IOptionsMonitor<TestConfig> op;
        private readonly IOptionsMonitor<DebugConfig> opd;
        private readonly IEmailWorker2 email;
        private readonly ILocalEventBus bus;

        public Test(DBHelper db, Host host, IFSMTrigger<EMainTrigger> fsm, IOptionsMonitor<TestConfig> op, IOptionsMonitor<DebugConfig> opd, IEmailWorker2 email, ILocalEventBus bus)
        {
            this.db = db;
            this.host = host;
            this.fsm = fsm;
            this.op = op;
            this.opd = opd;
            this.email = email;
            this.bus = bus;
        }

        /// <summary>
        /// Although async, Start awaits nothing; it configures the listener, attaches the handler
        /// and returns after InitComponent.
        /// </summary>
        internal async Task Start()
        {
            // Binds on every interface at port 17002; no remote endpoint is set because commands
            // are only received.
            IHardWareWriter commandUdp = new EasyUDP()
            {
                Local = new IPEndPoint(IPAddress.Any, 17002),
            };
            commandUdp.Recive += (s, e) =>
            {
                var str = System.Text.Encoding.UTF8.GetString(e);

                // Matching ignores case, so "COIN10" selects the coin10 case, but a trailing
                // newline or space makes the text miss every case and it is ignored.
                switch (str.ToLower())
                {
                    case "coin":
                        // Passing false publishes at once instead of after a unit of work
                        // completes, and Wait blocks the receive callback until the handlers
                        // finish.
                        bus.PublishAsync(new Services.PayMent.PayMentEvent()
                        {
                            Message = "Test money",
                            Money = decimal.One,
                        }, false).Wait();
                        break;

                    // Same as "coin" but publishes an amount of 10 instead of 1.
                    case "coin10":
                        bus.PublishAsync(new Services.PayMent.PayMentEvent()
                        {
                            Message = "Test money",
                            Money = 10,
                        }, false).Wait();
                        break;

                    // "emc0" and "emc1" publish the signal with false and true respectively.
                    case "emc0":
                        bus.PublishAsync(new Services.Connects.EMCSignal(false), false).Wait();
                        break;

                    case "emc1":
                        bus.PublishAsync(new Services.Connects.EMCSignal(true), false).Wait();
                        break;

                    // For class indexes 0 to 5, keeps the first row per GameCode and collects the
                    // Ids of later duplicates; e.g. rows for one game at index 2 with Ids 4, 9, 12
                    // in returned order collect 9 and 12.
                    case "delete categorys":
                        List<int> deletes = new List<int>();
                        for (int i = 0; i < 6; i++)
                        {
                            var data = db.GetCategoryData(i);
                            foreach (var item in data.DistinctBy(o => o.GameCode))
                            {
                                // The ClassIndex == i filter limits duplicates to the current
                                // index; the row kept is the first in returned order, not
                                // necessarily the lowest Id.
                                var duplicates = data.Where(o => o.GameCode == item.GameCode && o.ClassIndex == i).ToList();

                                if (duplicates.Count > 1)
                                {
                                    for (int j = 1; j < duplicates.Count; j++)
                                    {
                                        deletes.Add(duplicates[j].Id);
                                    }
                                }
                            }
                        }
                        Console.WriteLine("delete {0}", deletes.Count);
                        // The count is printed before any delete runs, and the transaction is
                        // committed only after every collected row has been deleted.
                        db.Handler((s) =>
                        {
                            var transaction = s.BeginTransaction();
                            deletes.ForEach((o) =>
                            {
                                s.Execute($"DELETE FROM Gameclass WHERE ID = @id;", new { id = o });
                            });
                            transaction.Commit();
                        });
                        break;

                    case "delete gametrans":
                        // Keeps the lowest id for each (thislanid, name) pair and deletes the
                        // rest; e.g. ids 3 and 7 for one pair leave 3. The affected row count is
                        // printed.
                        db.Handler((s) => { Console.WriteLine(s.Execute($"delete from nametranslation where id not in(select min(id) from nametranslation group by thislanid,name)")); });
                        break;

                    default:
                        break;
                }
            };
            commandUdp.InitComponent();
        }
    }

    public class UIConnectInit
    {
        /// <summary>
        /// Must be assigned before Init runs, because Init dereferences it immediately.
        /// </summary>
        public  static RPC_UDP udp;

        private readonly UIRpcService uiClient;
        private readonly UIRpcClientAdapter uiAdapter;
        private readonly ILogger<UIConnectInit> log;
        private readonly IOptionsMonitor<DebugConfig> op;

        public UIConnectInit(UIRpcService uiClient, UIRpcClientAdapter uiAdapter, ILogger<UIConnectInit> log, IOptionsMonitor<DebugConfig> op)
        {
            this.uiClient = uiClient;
            this.uiAdapter = uiAdapter;
            this.log = log;
            this.op = op;
        }

        public void Init()
        {
            // OnChange only fires on later changes, so the next line applies the current value as
            // well.
            op.OnChange(o => { udp.Trace = o.TraceUIUdp; });

            udp.Trace = op.CurrentValue.TraceUIUdp;
            udp.HandlerErro += Udp_HandlerErro;
            //建立双向通讯
            uiClient.NeedSend += uiAdapter.NeedSend;

            //建立接收器
            RPCUtil2 util = new RPCUtil2();
            // The factory returns the same injected UIRpcService every time, so incoming calls
            // reach the singleton that also raises NeedSend.
            util.CreatServer<UIRpcService>(udp, () => uiClient);
        }

        private void Udp_HandlerErro(object? sender, Exception e)
        {
            log?.LogError(e,"RPC Recive");
        }
    }
}
