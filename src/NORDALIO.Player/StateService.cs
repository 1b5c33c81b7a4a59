using System.Windows;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Stateless;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using Volo.Abp.ObjectMapping;
using NormalModels;
using NORDALIO.General.Domain;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.QH.UI.CastScreen;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Dog;
using NORDALIO.Player.Services.EMuns;
using NORDALIO.Player.Services.GameHandlers;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Options;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.Player.Services.Utils;
using NORDALIO.RPC;
using static NORDALIO.Player.QH.UI.UIRPC_Client;

namespace NORDALIO.Player
{
	/// <summary>
	/// WPF 版 (MyWpfAppModule) 的主状态机: 状态, 触发和服务同 Unity 版 (_U3D.StateService),
	/// 界面在本进程: 经 UIRPC_Client 切换和显示页面, UIRPC_Server 的事件是界面的命令.
	/// NeedPay = 待机 (游戏列表, 详情页, 设置页), NotReady = 付款页, Ready (PrepareReady, Playing) = 游戏中.
	/// QH 版 (StateServiceV2) 只改哪些座位准备和付款: InitSeats, SelectChair, GetPlaySeats
	/// </summary>
	public class StateService : IFSMTrigger<EMainTrigger>, IFSM, IStateServiceInit,
		ILocalEventHandler<EMCSignal>, ILocalEventHandler<FSMEvent<EMainTrigger>>
	{
		protected global::Stateless.StateMachine<EMainState, EMainTrigger> fsm_main;
		protected readonly ILocalEventBus bus;
		protected readonly ICastScreen cast;
		protected readonly DBHelper db;
		protected readonly DogInit dog;
		protected readonly GAMERPC game;
		protected readonly GameInit gameserver;
		protected readonly Host host;
		protected readonly HWRPC hw;
		protected readonly MainUISelectedStates knob;
		protected readonly LanInit lan;
		protected readonly ILogger<StateService> log;
		protected readonly IObjectMapper mapper;
		protected readonly NetInit net;
		protected readonly IOptionsMonitor<NormalConfig> op_Normal;
		protected readonly IOptionsMonitor<CastConfig> op_Cast;
		protected readonly PayMentWorker pay;
		protected readonly PassWordService pw;
		protected readonly ReadyPlayStates readyPlayStates;
		protected readonly ReplayInfoService replay;
		protected readonly ReporterService report;
		protected readonly UIRPC_Client uiClient;
		protected readonly UIRPC_Server uiServer;
		protected bool emc = false;

		/// <summary>
		/// 投屏中
		/// </summary>
		protected bool casting = false;

		/// <summary>
		/// 详情页选中的座位 (下标 = 座位号 - 1)
		/// </summary>
		protected List<bool> selectes = new List<bool>();

		/// <summary>
		/// 确认游戏时的座位: 准备, 播放
		/// </summary>
		protected List<bool> playSeats = new List<bool>();

		/// <summary>
		/// 设置页的特效开关 (同 LoopTestVM, 24 个)
		/// </summary>
		private readonly bool[] effs = new bool[24];

		public StateService(UIRPC_Client uiClient, UIRPC_Server uiServer, Host host, DBHelper db,
			GAMERPC game, ReadyPlayStates readyPlayStates, IObjectMapper mapper, PassWordService pw, LanInit lan, DogInit dog,
			NetInit net, GameInit gameserver, HWRPC hw, ReplayInfoService replay, ReporterService report, PayMentWorker pay,
			MainUISelectedStates knob, ICastScreen cast, IOptionsMonitor<NormalConfig> op_normal, IOptionsMonitor<CastConfig> op_cast,
			ILocalEventBus bus, ILogger<StateService> log)
		{
			this.uiClient = uiClient;
			this.uiServer = uiServer;
			this.host = host;
			this.db = db;
			this.game = game;
			this.readyPlayStates = readyPlayStates;
			this.mapper = mapper;
			this.pw = pw;
			this.lan = lan;
			this.dog = dog;
			this.net = net;
			this.gameserver = gameserver;
			this.hw = hw;
			this.replay = replay;
			this.report = report;
			this.pay = pay;
			this.knob = knob;
			this.cast = cast;
			this.op_Normal = op_normal;
			this.op_Cast = op_cast;
			this.bus = bus;
			this.log = log;
		}

		public StateMachine<EMainState, EMainTrigger> FSM
		{
			get
			{
				return fsm_main;
			}
		}

		public Task HandleEventAsync(EMCSignal eventData)
		{
			uiClient.ShowEMC(eventData.Stop);
			emc = eventData.Stop;
			return Task.CompletedTask;
		}

		public void Start()
		{
			fsm_main = new global::Stateless.StateMachine<EMainState, EMainTrigger>(EMainState.Null);
			SetFSMInfo();
			SetFSMMain();
			FSMHelper.SetGraph(fsm_main);
			SetEvents();
			Console.WriteLine("Local Ver : " + VerHelper.GetUpdateLogVer() + Environment.NewLine);
			Trigger(EMainTrigger.Init);
		}

		public void Trigger(EMainTrigger t, object arg = null)
		{
			try
			{
				if (arg == null)
				{
					fsm_main.Fire(t);
				}
				else
				{
					fsm_main.Fire(new global::Stateless.StateMachine<EMainState, EMainTrigger>.TriggerWithParameters(t, arg.GetType()), arg);
				}
			}
			catch (Exception ex)
			{
				log.LogError(ex, $"FSM trigger erro [{VRHelper.ZHStr(t.ToString())}][{arg}]");
			}
		}

		public Task HandleEventAsync(FSMEvent<EMainTrigger> eventData)
		{
			if (eventData.Trigger != EMainTrigger.ShowWelcome)
			{
				Trigger(eventData.Trigger, eventData.Arg);
			}
			return Task.CompletedTask;
		}

		protected void SetFSMInfo()
		{
			fsm_main.OnTransitionCompleted(s =>
			{
				log.LogInformation($"FSM - from {s.Source} to {s.Destination} by {s.Trigger} ");
			});

			fsm_main.OnUnhandledTrigger((s, e) =>
			{

			});
		}

		#region 界面的命令 (UIRPC_Server), 控制板, 从机
		protected void SetEvents()
		{
			hw.EMCRecived += (s, e) =>
			{
				if (op_Normal.CurrentValue.MachineType == EMachineType.VR)
				{
					return;
				}
				if (e != emc)
				{
					host.Send(new BaseEventArg<EAppCmd>(EAppCmd.Stopsignal, e));
				}
				bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.ReadEMC, e)).Wait();
				bus.PublishAsync(new EMCSignal(e)).Wait();
			};
			// 旋钮: 只在待机时移动游戏列表的焦点
			hw.CtrlLeft += (s, e) => UI(EMainState.NeedPay, () => knob.Select(e, false));
			hw.CtrlRight += (s, e) => UI(EMainState.NeedPay, () => knob.Select(e, true));
			hw.Btn_Preesed += (s, e) => UI(EMainState.NeedPay, knob.Click);

			uiServer.ClickCategory += (s, e) => UI(EMainState.NeedPay, () => ShowCategory(e));
			uiServer.ClickSearch += (s, e) => UI(EMainState.NeedPay, () =>
			{
				gameserver.CurrentSearchStr = e;
				ShowCategory(gameserver.CurrentCategoryIndex);
			});
			uiServer.ClickContent += (s, e) => UI(EMainState.NeedPay, () => ShowContent(e));
			uiServer.ContentBack += (s, e) => UI(EMainState.NeedPay, () => uiClient.EnterIdle(true));
			uiServer.ClickFavorite += (s, e) => UI(EMainState.NeedPay, () =>
			{
				gameserver.SetFavorite(e);
				uiClient.SetFavorite(e);
			});
			uiServer.SelectedChair += (s, e) => UI(EMainState.NeedPay, () => SelectChair(e));
			uiServer.ClickCofirmContent += (s, e) => UI(EMainState.NeedPay, ConfirmContent);
			uiServer.ClickCofirmPay += (s, e) => UI(EMainState.NotReady, () => Trigger(EMainTrigger.ReadyPlay));
			uiServer.ClickStop += (s, e) => Trigger(EMainTrigger.ReadySession);

			uiServer.ClickTool += (s, e) => UI(EMainState.NeedPay, EnterTool);
			uiServer.ConfirmInputPW += (s, e) => UI(EMainState.NeedPay, () => InputPW(e));
			uiServer.CloseInputPW += (s, e) =>
			{
				uiClient.EnterInputPW(false);
				uiClient.ClearInputPW();
			};
			uiServer.ClickExitTool += (s, e) => UI(EMainState.NeedPay, () =>
			{
				uiClient.EnterTool(false);
				gameserver.Init();
				ShowCategory(gameserver.CurrentCategoryIndex);
				uiClient.EnterIdle(true);
			});
			uiServer.ChangeLan += (s, e) => UI(EMainState.NeedPay, () => ChangeLan(e));
			uiServer.SetCast += (s, e) => UI(EMainState.NeedPay, () => SetCast(e));
			// 进度页的 投屏: 开/关
			uiServer.ClickProjected += (s, e) => UI(EMainState.Ready, () => SetCast(!casting));

			// 设置页的电缸和特效, 经 Host 发给从机 (同 LoopTestVM)
			uiServer.ControlAx += (s, e) => UI(EMainState.NeedPay, () => SetServo(e.AxIndex, (int)e.Value));
			uiServer.ServoUp += (s, e) => UI(EMainState.NeedPay, () => SetServo(0, 1023));
			uiServer.ServoDown += (s, e) => UI(EMainState.NeedPay, () => SetServo(0, 0));
			uiServer.ServoOrigin += (s, e) => UI(EMainState.NeedPay, () => SetServo(0, 0));
			uiServer.ControlEff += (s, e) => UI(EMainState.NeedPay, () =>
			{
				effs[e.Item1] = e.Item2;
				C_ServoEffect c = new C_ServoEffect() { Type = EEffectType.电动板和特效板上的特效, Effects = effs.ToArray() };
				host.Send(new BaseEventArg<EAppCmd>(EAppCmd.Setspecialeffects, c));
			});

			uiServer.CloseLocal += (s, e) => UI(EMainState.NeedPay, () => CMDUtil.RunCMD("shutdown -s -t 0"));
			uiServer.RebootLocal += (s, e) => UI(EMainState.NeedPay, () => CMDUtil.RunCMD("shutdown -r -t 0"));
		}

		/// <summary>
		/// 界面的命令只在给定的状态下执行 (授权检查没通过时停在 AfterInit, 什么也不执行)
		/// </summary>
		protected void UI(EMainState state, Action a)
		{
			if (!fsm_main.IsInState(state))
			{
				return;
			}
			try
			{
				a();
			}
			catch (Exception ex)
			{
				log.LogError(ex, $"UI command erro [{state}]");
			}
		}

		protected void ShowCategory(int category)
		{
			gameserver.CurrentCategoryIndex = category;
			gameserver.CurrentIndex = 0;
			uiClient.LoadGames(gameserver.GetCurrentDtos());
		}

		protected void ShowContent(int index)
		{
			gameserver.CurrentIndex = index;
			var dto = gameserver.GetCurrentDto();
			if (dto == null)
			{
				return;
			}
			uiClient.ShowCurrentGame(dto);
			InitSeats();
			uiClient.SetEnablePlay(true);
			uiClient.EnterContentInfo(true);
		}

		/// <summary>
		/// 进入详情页: 选中所有在线的座位
		/// </summary>
		protected void InitSeats()
		{
			var old = selectes.Count;
			var online = host.GetOnlineCharts;
			selectes = Enumerable.Range(1, online.Any() ? online.Max() : 0).Select(o => online.Contains(o)).ToList();
			for (int i = 0; i < Math.Max(old, selectes.Count); i++)
			{
				uiClient.SetSelectedChair(i, i < selectes.Count && selectes[i]);
			}
		}

		/// <summary>
		/// 详情页点了座位: 在线的座位选中/取消
		/// </summary>
		protected virtual void SelectChair(int chair)
		{
			if (chair < 0 || chair >= selectes.Count || !host.GetOnlineCharts.Contains(chair + 1))
			{
				return;
			}
			selectes[chair] = !selectes[chair];
			uiClient.SetSelectedChair(chair, selectes[chair]);
		}

		/// <summary>
		/// 要准备并付款的座位
		/// </summary>
		protected virtual List<bool> GetPlaySeats()
		{
			return selectes;
		}

		/// <summary>
		/// 详情页确认: 付款信息交给 PayMentWorker, 然后 ReadyPlay (要付款时进付款页, 否则直接准备)
		/// </summary>
		protected void ConfirmContent()
		{
			var dto = gameserver.GetCurrentDto();
			if (dto == null)
			{
				return;
			}
			playSeats = GetPlaySeats().ToList();
			pay.GameCode = dto.GameCode;
			pay.GameName = dto.Name;
			pay.UnitPrice = dto.Price;
			pay.PlayPeople = playSeats.Count(o => o);
			pay.Total = CheckNeedPay() ? pay.UnitPrice * pay.PlayPeople : 0;
			pay.CurrentPayType = EPayType.普通;
			Trigger(EMainTrigger.ReadyPlay);
		}

		protected void EnterTool()
		{
			pw.EnterPW();
			if (pw.State == PassWordService.PWState.无操控员密码)
			{
				uiClient.ClearInputPW();
				uiClient.EnterInputPW(true);
				return;
			}
			ShowTool();
		}

		protected void InputPW(string e)
		{
			if (!pw.InputPw(e))
			{
				uiClient.ClearInputPW();
				uiClient.ShowMSG(lan.GetTrans("提示"), lan.GetTrans("密码错误"));
				return;
			}
			uiClient.EnterInputPW(false);
			uiClient.ClearInputPW();
			ShowTool();
		}

		/// <summary>
		/// 进入设置页: 邮件页显示存着的设置 (EmailWorker2 读的键)
		/// </summary>
		protected void ShowTool()
		{
			uiClient.SetEmail(new EMailDto
			{
				useEmail = db.GetVal<bool>("启用EMAIL"),
				freq = db.GetVal<int>("Email发送周期"),
				type = db.GetVal<int>("邮件发送类型"),
				reciveAddress = db.GetVal("接收邮件地址"),
				senderAddress = db.GetVal("发送邮件地址"),
				senderserver = db.GetVal("发送服务器"),
				senderPort = db.GetVal<int>("发送端口"),
				senderpw = db.GetVal("发送邮件密码"),
				senderssl = db.GetVal<bool>("使用SSL"),
				sendTypes = Enum.GetNames<EMAIL_SEND_TYPE>().Select(lan.GetTrans).ToArray(),
			});
			uiClient.EnterTool(true);
		}

		protected void ChangeLan(int e)
		{
			lan.ChangeLan(e);
			gameserver.ChangedLan(e);
			uiClient.LoadGames(gameserver.GetCurrentDtos());
			ShowCategories();
		}

		/// <summary>
		/// 分类按钮的名字: 分类的翻译 "分页" + 分类号 (同 UIRpcClientAdapter.LoadGames)
		/// </summary>
		protected void ShowCategories()
		{
			uiClient.ShowCategories(Enumerable.Range(0, 6).Select(i => lan.GetTrans("分页" + i)).ToArray());
		}

		/// <summary>
		/// 投屏: CastVLCArg 的第一项是要播放的路径, 其余是 VLC 的参数
		/// </summary>
		protected void SetCast(bool e)
		{
			casting = e;
			uiClient.ShowCast(e);
			var arg = op_Cast.CurrentValue.CastVLCArg ?? new string[0];
			Application.Current.Dispatcher.Invoke(() =>
			{
				if (e)
				{
					cast.Run(arg.FirstOrDefault() ?? "", arg.Skip(1).ToArray());
				}
				else
				{
					cast.Stop();
				}
			});
		}

		/// <summary>
		/// 电缸高度 (同 LoopTestVM: 0 最低 = 原点, 1023 最高)
		/// </summary>
		private void SetServo(int index, int height)
		{
			var dto = new C_Servo() { Index = index, Height = height };
			host.Send(new BaseEventArg<EAppCmd>(EAppCmd.Settinguptheelectriccylinderparameters, dto));
		}
		#endregion

		#region FSM For MainStates
		protected PayInfoDto GetPayInfo()
		{
			PayInfoDto dto = mapper.Map<GameLoadDto, PayInfoDto>(gameserver.GetCurrentDto());
			dto.HasCoin = db.GetVal<bool>("使用投币");
			dto.HasQR = db.GetVal<bool>(MainData.使用微信支付);
			dto.HasCard = db.GetVal<bool>("使用刷卡");
			return dto;
		}

		protected bool CheckNeedPay()
		{
			var dto = GetPayInfo();
			return (dto.HasCoin || dto.HasQR || dto.HasCard) && dto.Price > decimal.Zero;
		}

		/// <summary>
		/// 不在急停, 且 1 号座位在玩
		/// </summary>
		protected bool CanStart()
		{
			return !emc && playSeats.Count > 0 && playSeats[0];
		}

		protected void SetFSMMain()
		{
			fsm_main.Configure(EMainState.Null)
				.Permit(EMainTrigger.Init, EMainState.AfterInit);
			fsm_main.Configure(EMainState.AfterInit)
				.OnEntry(() =>
				{
					// 语言写进 WPF 资源: 在界面线程
					Application.Current.Dispatcher.Invoke(() => lan.Init());
					dog.Init();
					Trigger(EMainTrigger.Dai);
				}
				)
				.Permit(EMainTrigger.Dai, EMainState.PassWord);
			fsm_main.Configure(EMainState.PassWord)
				.OnEntry(() =>
				{
					uiClient.InitUI();
					net.Init();
					hw.Init();
					hw.Coin += (s, e) =>
					{
						bus.PublishAsync(new PayMentEvent()
						{
							Message = "Local coin",
							Coin = e,
						});
					};

					replay.Check();
					report.Current = replay.playingReport;
					new LogoInit(db, uiClient).Init();
					uiClient.SetLanNames(lan.GetLanNames());
					uiClient.SetCurrentLan(lan.GetCurrentLan());
					uiClient.LoadGames(gameserver.Init());
					ShowCategories();
					readyPlayStates.IsReadyOk = true;

					Trigger(EMainTrigger.Skip);
				}).Permit(EMainTrigger.Skip, EMainState.NeedPay);

			fsm_main.Configure(EMainState.NeedPay)
				.OnEntry(() => uiClient.EnterIdle(true))
				.PermitIf<C_ProgressMSG_Timespan>(new global::Stateless.StateMachine<EMainState, EMainTrigger>.TriggerWithParameters<C_ProgressMSG_Timespan>(EMainTrigger.CurrentPlay), EMainState.Playing, s =>
				{
					return replay.LastIsPlay;
				});
			fsm_main.Configure(EMainState.NeedPay).Permit(EMainTrigger.ImmediatedReady, EMainState.Playing);
			fsm_main.Configure(EMainState.NeedPay)
				.Action(EMainTrigger.ReadySession, () =>
				{
					game.Stop();
				});
			fsm_main.Configure(EMainState.NeedPay).Action(EMainTrigger.ReadyPlay, () =>
			{
				log.LogInformation($"CofirmContent Scram situation {emc}");
				log.LogInformation($"CofirmContent The number one player {playSeats.FirstOrDefault()}");
				if (!CanStart())
				{
					Console.WriteLine("CofirmContent Can't play in the scram");
					uiClient.ShowMSG(lan.GetTrans("提示"), lan.GetTrans(emc ? "急停中" : "1号座位未选"));
				}
			});
			fsm_main.Configure(EMainState.NeedPay).PermitIf(EMainTrigger.ReadyPlay, EMainState.NotReady, () => CanStart() && pay.Total > 0);
			fsm_main.Configure(EMainState.NeedPay).PermitIf(EMainTrigger.ReadyPlay, EMainState.PrepareReady, () => CanStart() && pay.Total == 0);

			fsm_main.Configure(EMainState.NotReady)
				.OnEntry(() =>
				{
					var countDown = db.GetVal<double>("游戏开始倒计时");
					pay.CountDown = countDown > 0 ? (int)countDown : -1;
					var rate = db.GetVal<decimal>("一个币多少钱");
					var dto = GetPayInfo();
					dto.PlayPeople = pay.PlayPeople;
					dto.Total = pay.Total;
					dto.TotalCoin = (int)Math.Ceiling(pay.Total / (rate > 0 ? rate : 1));
					uiClient.ShowPayInfo(dto);
					uiClient.ShowCurrentMoney(pay.CurrentMoney, PayMentHelpers.GetCurrentCoin(pay.CurrentMoney, rate));
					pay.ShowPayEnable();
					uiClient.EnterPaying(true);
				})
				.OnExit(() =>
				{
					pay.CountDown = -1;
					pay.ExitPay();
					uiClient.EnterPaying(false);
				})
				.Permit(EMainTrigger.NeedFree, EMainState.NeedPay)
				.Permit(EMainTrigger.PayFail, EMainState.NeedPay);
			fsm_main.Configure(EMainState.NotReady).Action(EMainTrigger.ReadyPlay, () =>
			{
				if (!pay.CanPay())
				{
					log.LogInformation($"CofirmPay Can't play pay {pay.CurrentMoney} {pay.Total}");
				}
			});
			fsm_main.Configure(EMainState.NotReady).PermitIf(EMainTrigger.ReadyPlay, EMainState.PrepareReady, () => pay.CanPay() && !emc);

			fsm_main.Configure(EMainState.Ready)
				.OnExit(() =>
				{
					new System.Threading.Tasks.Task(() =>
					{
						try { report.End(); }
						catch (Exception ex)
						{
							log.LogCritical("Save the record failure");
							log.LogError(ex, "");
						}
					}).Start();
					game.Stop();
					if (casting)
					{
						SetCast(false);
					}
					uiClient.EnterGaming(false);
				})
				.OnEntry(() =>
				{
					uiClient.EnterGaming(true);
				});
			fsm_main.Configure(EMainState.PrepareReady)
				.SubstateOf(EMainState.Ready);
			fsm_main.Configure(EMainState.Playing)
				.SubstateOf(EMainState.Ready);
			fsm_main.Configure(EMainState.PrepareReady)
				.OnEntry(() =>
				{
					replay.playingDto = gameserver.AllDtos.FirstOrDefault(o => o.GameCode == pay.GameCode);

					uiClient.ShowProcess(new C_ProgressMSG_Timespan());

					game.Prepare(playSeats, replay.playingDto.GameCode);

					readyPlayStates.Init(playSeats, replay.playingDto.GameCode);
				});

			fsm_main.Configure(EMainState.PrepareReady)
				.Permit(EMainTrigger.ChangeSelected, EMainState.Playing);
			fsm_main.Configure(EMainState.PrepareReady)
				.Action<int>(EMainTrigger.ReadyGO, e =>
				{
					readyPlayStates.Ready(e);
				})
				.PermitIf(EMainTrigger.ReadyGO, EMainState.Playing, () =>
				{
					return readyPlayStates.CanPlay();
				});
			fsm_main.Configure(EMainState.PrepareReady)
				.Permit(EMainTrigger.ReadyTimeout, EMainState.NeedPay);
			fsm_main.Configure(EMainState.PrepareReady)
				.Permit(EMainTrigger.ReadySession, EMainState.NeedPay);
			fsm_main.Configure(EMainState.Playing)
				.OnEntry((o) =>
				{
					if (o.Trigger != EMainTrigger.ImmediatedReady && o.Trigger != EMainTrigger.CurrentPlay)
					{
						replay.playingReport = new PlayReport
						{
							GameCode = replay.playingDto.GameCode,
							GameName = replay.playingDto.Name,
							PayType = pay.CurrentPayType,
							PlayPeople = pay.PlayPeople,
							UnitPrice = (float)pay.UnitPrice,
							Totle = (float)pay.Total,
							ActualPeople = readyPlayStates.CurrentPlayPeople.Count,
						};

						report.Begin(replay.playingReport);

						replay.SavePlayingReport();
						game.PlaySync(readyPlayStates.Game, readyPlayStates.CurrentPlayPeople);

						pay.Pay();
					}
					uiClient.EnterPlaying(true);
				}).OnExit(() =>
				{
					replay.StopPlay();
				});
			fsm_main.Configure(EMainState.Playing)
				.Permit(EMainTrigger.PlayTimeout, EMainState.NeedPay);
			fsm_main.Configure(EMainState.Playing)
				.Permit(EMainTrigger.ReadySession, EMainState.NeedPay);
			fsm_main.Configure(EMainState.Playing)
				.Permit(EMainTrigger.ReadyTimeout, EMainState.NeedPay);
			fsm_main.Configure(EMainState.Playing)
				.Action<C_ProgressMSG_Timespan>(EMainTrigger.CurrentPlay, s =>
				{
					uiClient.ShowProcess(s);
					report.Running(s.now);
				});
		}
		#endregion
	}
}
