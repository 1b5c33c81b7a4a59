using Microsoft.Extensions.DependencyInjection;
using NORDALIO.Player._U3D;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.EMail;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.Player.Services.Utils;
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
        private readonly DBHelper db;
        private readonly LanInit lan;
        private readonly GamePriceInptOutputHelper gameSetting;
        private readonly IServiceProvider sp;

        /// <param name="sp">PassWordService 用时再取 (它经 IUI_Client_PassWord 依赖本类)</param>
        public UIRpcService(ILocalEventBus bus, IObjectMapper mapper, GameInit gameserver, IEmailWorker2 email, DBHelper db, LanInit lan, GamePriceInptOutputHelper gameSetting, IServiceProvider sp)
        {
            this.bus = bus;
            this.mapper = mapper;
            this.gameserver = gameserver;
            this.email = email;
            this.db = db;
            this.lan = lan;
            this.gameSetting = gameSetting;
            this.sp = sp;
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

        /// <summary>
        /// 设置页换了页签 (VerWorker: Update 页签 → SetVerInfo)
        /// </summary>
        public void ChangeTab(ETabName tab)
        {
            Connected = true;
            TabChanged?.Invoke(this, tab);
        }

        /// <summary>
        /// 点了更新
        /// </summary>
        public void UpdateSoftWare()
        {
            Connected = true;
            Update?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 一个游戏的设置 (单价, 排序, 星级, 时长, 收藏), 然后重发游戏列表
        /// </summary>
        public void SetGameSetting(NETDATA_GameSettingPara para)
        {
            db.UpdatePrice(para.GameCode, (float)Math.Max(0, para.Price));
            db.UpdateSorting(para.GameCode, Math.Max(0, para.Sort));
            GameConfigUtil.SetStars(para.GameCode, Math.Clamp(para.StarLevel, 1, 5));
            GameConfigUtil.SetTime(para.GameCode, Math.Max(0, para.Duration));
            gameserver.SetFavorite(para.GameCode, para.IsCollected);
            LoadGames();
        }

        /// <summary>
        /// 游戏设置导出到 Excel 文件
        /// </summary>
        public void OutPutGameSetting(string file)
        {
            Connected = true;
            gameSetting.Ui_OutPutGameSetting(this, file);
        }

        /// <summary>
        /// 从 Excel 文件导入游戏设置, 然后重发游戏列表
        /// </summary>
        public void InputGameSetting(string file)
        {
            gameSetting.Ui_InputGameSetting(this, file);
            LoadGames();
        }

        /// <summary>
        /// 输入密码. 回答: 有管理员密码 = 管理员, 无管理员密码 = 操作员, 无操控员密码 = 密码不对
        /// </summary>
        public PassWordService.PWState InputPw(string pw)
        {
            Connected = true;
            var service = sp.GetRequiredService<PassWordService>();
            return service.InputPw(pw) ? service.State : PassWordService.PWState.无操控员密码;
        }

        /// <summary>
        /// 保存密码与播放时间 (同 PassWordUIHanlder 的 SavePW)
        /// </summary>
        public void SetSystemSettings(NETDATA_SystemSettings settings)
        {
            Connected = true;
            db.SetVal(MainData.操作员密码, settings.OperatorPassword);
            db.SetVal(MainData.管理员密码, settings.ManagerPassword);
            db.SetVal(MainData.播放时间, settings.PlayTime);
        }

        /// <summary>
        /// 保存付款设置 (PayMentWorker_U3d, UIRpcClientAdapter.SendPayInfo, StateService 读取)
        /// </summary>
        public void SetPaymentSettings(NETDATA_PaymentSettings settings)
        {
            Connected = true;
            db.SetVal(MainData.微信公众号, settings.APPID);
            db.SetVal(MainData.商户号密匙, settings.KEY);
            db.SetVal(MainData.微信商户号, settings.MACHID);
            db.SetVal(MainData.一个币多少钱, settings.CoinMoneyConversionRate);
            db.SetVal(MainData.使用游戏代币, settings.UseGameTokens);
            db.SetVal(MainData.使用投币, settings.EnableCoinPayment);
            db.SetVal(MainData.使用刷卡, settings.EnableICCardPayment);
            db.SetVal(MainData.使用微信支付, settings.EnableWXPayment);
        }

        /// <summary>
        /// 切换语言 (数据库 语言), 然后重发游戏列表
        /// </summary>
        public void SetLanguage(NETDATA_RPCInitPara para)
        {
            lan.ChangeLan((int)para.Languange);
            gameserver.ChangedLan((int)para.Languange);
            LoadGames();
        }
    }
}
