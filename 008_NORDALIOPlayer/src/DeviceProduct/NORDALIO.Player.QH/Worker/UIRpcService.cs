using NORDALIO.Player._U3D;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.EMail;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.RPC;
using Volo.Abp.EventBus.Local;
using Volo.Abp.ObjectMapping;

namespace NORDALIO.Player.QH.Worker
{
    /// <summary>
    /// Unity UI→播放器: UI 调用这里的公共方法 (UIConnectInit: RPCUtil2.CreatServer&lt;UIRpcService&gt;).
    /// 需要主状态机处理的命令经 NeedSend (Parent = true) 交给 StateService
    /// </summary>
    public class UIRpcService : IRPCSend, IUIInit, IUI_Server_Ver
    {
        public class RPCNeedSend : EventArgs
        {
            public bool Parent { get; set; }
            public string cmd { get; set; }
            public object[] args { get; set; }
        }

        private readonly ILocalEventBus bus;
        private readonly IObjectMapper mapper;
        private readonly GameInit gameserver;
        private readonly IEmailWorker2 email;

        public UIRpcService(ILocalEventBus bus, IObjectMapper mapper, GameInit gameserver, IEmailWorker2 email)
        {
            this.bus = bus;
            this.mapper = mapper;
            this.gameserver = gameserver;
            this.email = email;
        }

        public event EventHandler<RPCNeedSend> NeedSend;
        public event EventHandler<ETabName> TabChanged;
        public event EventHandler Update;

        /// <summary>
        /// UI 已经调用过 (连上了)
        /// </summary>
        public bool Connected { get; private set; }

        public NETENUM_GAME_STATE State { get; set; }

        void Send(string cmd, params object[] args)
        {
            Connected = true;
            NeedSend?.Invoke(this, new RPCNeedSend { Parent = true, cmd = cmd, args = args });
        }

        public void LoadGames() => Send("LoadGames");

        public void GetReports() => Send("GetReports");

        public void States() => Send("States");

        /// <summary>
        /// 选了游戏和座位
        /// </summary>
        public void SelectGame(NETDATA_SelectGameInfo info)
        {
            var sel = AppStates.CurrentSelected;
            sel.GameCode = info.GameCode;
            sel.GameName = info.GameName;
            sel.Selectes = info.PlayerIndexList;
            sel.Players = info.PlayerIndexList.Count(o => o);
            sel.UnitPrice = gameserver.AllDtos?.FirstOrDefault(o => o.GameCode == info.GameCode)?.Price ?? 0;
            sel.TotalPrice = sel.UnitPrice * sel.Players;
            Send("Game", info);
        }

        /// <summary>
        /// 选了付款方式
        /// </summary>
        public void SelectPayMode(NETDATA_PaySelectedInfo info)
        {
            Connected = true;
            AppStates.U3D_PayInfo.PayMode = info.PayMode;
            var e = mapper.Map<NETDATA_PaySelectedInfo, PayClickEvent>(info);
            AppStates.CurrentSelected.PayType = e.Type;
            bus.PublishAsync(e, false).Wait();
        }

        /// <summary>
        /// 付款页的结果: true 开始游戏 (钱够时 ReadyPlay), false 离开付款
        /// </summary>
        public void PayResult(NETDATA_PayResult result)
        {
            Connected = true;
            if (result.result)
            {
                AppStates.CurrentPlay = mapper.Map<SelectInfo, SelectInfo>(AppStates.CurrentSelected);
                bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.ReadyPlay), false).Wait();
            }
            else
            {
                bus.PublishAsync(new PayClickEvent { Exit = true }, false).Wait();
            }
        }

        public void SetEmail(NETDATA_EmailInfo info)
        {
            Connected = true;
            email.SaveEmail(mapper.Map<NETDATA_EmailInfo, EmailSendDto>(info));
        }
    }
}
