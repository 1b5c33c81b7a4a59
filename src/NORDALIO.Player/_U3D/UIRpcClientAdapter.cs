/*
 * Implements the UI-client interfaces by turning calls into RPC calls on the IRPCReceive proxy
 * toward the UI process. Game and statistics lists go out in fixed-size batches followed by a
 * closing call with a count, and only while UIRpcService reports a connection. Payment data is
 * built from AppStates, database settings and the object mapper. NeedSend forwards UIRpcService
 * send requests to the proxy by method name through reflection.
 */
using Volo.Abp;
using Volo.Abp.ObjectMapping;

using NORDALIO.RPC;
using NORDALIO.General.Domain;
using NORDALIO.Player;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.HW;
using NORDALIO.Player.QH.Worker;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Options;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.PayMent;
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Utils;
using Microsoft.Extensions.Logging;

namespace NORDALIO.Player._U3D
{
    public class UIRpcClientAdapter : IUI_Client_Reports, IUI_Client_Logo, IUI_Client_PassWord, IUI_Client_Pay, IUI_Client_ShowProcess, IUI_Client_LoadGames, IUI_Client_Net, IUI_Client_Ver
    {
        private readonly IObjectMapper mapper;
        private readonly DBHelper db;
        private readonly UIRpcService uiClient;
        private readonly LanInit lan;
        private readonly IRPCReceive _ui;

        public NORDALIO.RPC.IRPCReceive UI => _ui;

        public UIRpcClientAdapter(IRPCReceive ui, IObjectMapper mapper, DBHelper db, UIRpcService uiClient,LanInit lan)
        {
            _ui = ui;
            this.mapper = mapper;
            this.db = db;
            this.uiClient = uiClient;
            this.lan = lan;
        }

        public bool Connected { get; private set; }

        public void LoadGames(params GameLoadDto[] pics)
        {
            // When not connected nothing is sent, not even the closing GameInfoSendOver.
            if (uiClient.Connected)
            {
                List<string> categories = new List<string>();
                // Category position 0 holds ClassIndex 2 and position 3 holds ClassIndex 5; e.g.
                // i=3 looks up the key "分页3".
                for (int i = 2; i < 6; i++)
                {
                    categories.Add(lan.GetTrans("分页" + i.ToString()));
                }
                var games = db.GetCategoryData();
                var list = new List<NETDATA_GameInfo>();
                foreach (var item in pics)
                {
                    var val = mapper.Map<GameLoadDto, NETDATA_GameInfo>(item);
                    // Only rows with IsBelong and ClassIndex above 1 count, and ClassIndex must be
                    // 5 or lower to index the four categories.
                    var belongs = games.Where(o => o.GameCode == item.GameCode && o.IsBelong && o.ClassIndex > 1);
                    val.CategoryFlagList = belongs.Select(o => categories[o.ClassIndex - 2]).ToList();
                    if (val != null)
                    {
                        list.Add(val);
                    }
                }

                //分批发送
                double count = Math.Ceiling((double)list.Count / 10);
                // Batches of 10 with a 1 ms pause between them; e.g. 23 games give count 3 and
                // batches of 10, 10 and 3.
                for (int i = 0; i < count; i++)
                {
                    var items = list.Skip(i * 10).Take(10).ToList();
                    _ui.GameInfoList(items);
                    Thread.Sleep(1);
                }
                Thread.Sleep(10);
                // Sent after a 10 ms pause to close the batches, carrying the number of games
                // passed in.
                _ui.GameInfoSendOver(pics.Count());
            }
        }

        public void SendReports(List<NETDATA_Statistics> reports)
        {
            // An empty list returns before the connection check, so no StatisticsSendOver is sent
            // for zero reports.
            if (reports.Count == 0)
            {
                return;
            }

            if (uiClient.Connected)
            {
                //分批发送
                double count = Math.Ceiling((double)reports.Count / 100);
                // Batches of 100; e.g. 250 reports go out as 100, 100 and 50.
                for (int i = 0; i < count; i++)
                {
                    var items = reports.Skip(i * 100).Take(100).ToList();
                    _ui.StatisticsList(items);
                    Thread.Sleep(1);
                }
                Thread.Sleep(10);
                _ui.StatisticsSendOver(reports.Count);
            }
        }

        public void SetEnable(bool v)
        {
        }

        public void SetEnablePlay(bool v)
        {
        }

        public void SetLogo(string v)
        {
        }

        public void SetOnline(int v, bool connected)
        {
            // Unlike the list senders, this call does not check uiClient.Connected.
            _ui.PlayerInfo(new NETDATA_PlayerInfo { PlayerId = v, IsOnline = connected });
        }

        public void SetTabShow(ETabName tab, bool s)
        {

        }

        public void SetVerEnable(bool v)
        {
        }

        /// <summary>
        /// v: "Local Ver : 本地{换行}Server Ver : 服务器" (VerWorker)
        /// </summary>
        public void SetVerInfo(string v)
        {
            // Keeps the text after the last " : " on each line; e.g. "Local Ver : 1.2" and "Server
            // Ver : 1.3" give 1.2 and 1.3. Fewer than two lines makes vers[1] throw.
            var vers = v.Split(Environment.NewLine).Select(o => o.Split(" : ").Last()).ToArray();
            _ui.VersionInfo(new NETDATA_VersionInfo { Local = vers[0], Server = vers[1] });
        }

        public void ShowApproach(bool v)
        {

        }

        public void ShowCurrentMoney(decimal currentMoney, int coin)
        {

        }

        public void ShowLogo(bool v)
        {

        }

        public void ShowPayInfo(PayInfoDto dto)
        {

        }

        public void ShowPayQR(string url)
        {
            // The URL is stored in shared state first because SendPayInfo reads it back from
            // there.
            AppStates.Pay.QRUrl = url;
            SendPayInfo();
        }

        /// <summary>
        /// Casting to int truncates seconds, e.g. 90.9 s is sent as 90.
        /// </summary>
        public void ShowProcess(C_ProgressMSG_Timespan s)
        {
            //正在游玩的游戏名称
            _ui.PlayingGameProgressInfo(new NETDATA_PlayingGameProgressInfo()
            {
                GameName = AppStates.CurrentPlay.GameName,
                Duration = (int)s.time.TotalSeconds,
                PlayTime = (int)s.now.TotalSeconds,
            });
        }

        public void ShowProgressStr(string v)
        {

        }

        internal void NeedSend(object sender, UIRpcService.RPCNeedSend e)
        {
            if (!e.Parent)
            {
                // A name with no public method on the proxy gives null and is silently skipped; an
                // overloaded name makes GetMethod throw an ambiguity error.
                _ui.GetType().GetMethod(e.cmd)?.Invoke(_ui, e.args);
            }
        }

        internal void SendPayInfo()
        {
            var dto = new NETDATA_PayInfo();
            var money = db.GetVal<decimal>("一个币多少钱");
            // Mapping must come first because it fills TotalPrice, which the coin counts below
            // depend on.
            mapper.Map<SelectInfo, NETDATA_PayInfo>(AppStates.CurrentSelected, dto);
            dto.AmountPaid = AppStates.Pay.CurrentMoney;
            dto.QRCode = AppStates.Pay.QRUrl;
            dto.PayMode = AppStates.U3D_PayInfo.PayMode;
            dto.UseGameTokens = db.GetVal<bool>("使用游戏代币");
            // With a coin price of 2, TotalPrice 5 and 3 paid: NeedCoins is ceil(2.5)=3, the
            // remaining 2 needs ceil(1)=1, so AmountCoins is 2. A coin price of 0 makes the
            // decimal division throw.
            dto.NeedCoins = (int)Math.Ceiling(dto.TotalPrice / money);
            dto.AmountCoins = dto.NeedCoins - (int)Math.Ceiling((dto.TotalPrice - dto.AmountPaid) / money);
            Console.WriteLine("Test "+dto.PayMode);
            _ui.PayInfo(dto);
        } 
    }
}
