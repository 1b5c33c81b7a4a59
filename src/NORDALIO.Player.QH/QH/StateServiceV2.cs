using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Volo.Abp.EventBus.Local;
using Volo.Abp.ObjectMapping;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.QH.UI.CastScreen;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Dog;
using NORDALIO.Player.Services.GameHandlers;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Options;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.PayMent;

namespace NORDALIO.Player.QH
{
	/// <summary>
	/// QH 版 (MyWpfAppModule2) 的主状态机: 详情页 (ContentDetailsV2) 选中的座位准备和付款.
	/// 同 StateService, 只是 V2 的详情页分开显示在线和选中 (UIRPC_ClientV2.SetSelectedChair → SetSelectedPeople),
	/// 在线的座位随时更新 (UIRPC_ClientV2.SetOnline): 后上线的座位也可选, 只有看得到 (在线) 的选中座位准备和付款
	/// </summary>
	public class StateServiceV2 : StateService
	{
		public StateServiceV2(UIRPC_Client uiClient, UIRPC_Server uiServer, Host host, DBHelper db,
			GAMERPC game, ReadyPlayStates readyPlayStates, IObjectMapper mapper, PassWordService pw, LanInit lan, DogInit dog,
			NetInit net, GameInit gameserver, HWRPC hw, ReplayInfoService replay, ReporterService report, PayMentWorker pay,
			MainUISelectedStates knob, ICastScreen cast, IOptionsMonitor<NormalConfig> op_normal, IOptionsMonitor<CastConfig> op_cast,
			ILocalEventBus bus, ILogger<StateService> log)
			: base(uiClient, uiServer, host, db, game, readyPlayStates, mapper, pw, lan, dog, net, gameserver, hw, replay, report, pay,
				knob, cast, op_normal, op_cast, bus, log)
		{
		}

		/// <summary>
		/// 进详情页后才上线的座位也在页上, 也可选
		/// </summary>
		protected override void SelectChair(int chair)
		{
			if (chair >= selectes.Count)
			{
				selectes.AddRange(new bool[chair + 1 - selectes.Count]);
			}
			base.SelectChair(chair);
		}

		/// <summary>
		/// 下线的座位不在页上: 不准备, 不付款
		/// </summary>
		protected override List<bool> GetPlaySeats()
		{
			var online = host.GetOnlineCharts;
			return base.GetPlaySeats().Select((s, i) => s && online.Contains(i + 1)).ToList();
		}
	}
}
