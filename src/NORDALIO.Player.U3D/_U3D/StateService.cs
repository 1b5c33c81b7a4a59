/*
 * Runs the player's main flow as a Stateless state machine. Start builds the machine, configures
 * every state, hooks the hardware and UI events, and then fires Init. Init moves the machine
 * through AfterInit (LAN and dog setup) and PassWord (network, hardware, replay, logo and UI
 * setup) into NeedPay. From NeedPay, ReadyPlay enters PrepareReady once enough money is paid, no
 * emergency stop is active and seat 0 is selected. ReadyGO then moves to Playing when every
 * required player is ready, and timeouts or ReadySession lead back to NeedPay. Triggers arrive
 * through Trigger directly or as FSMEvent messages on the local event bus. The emc flag, set by
 * EMCSignal events, is shared state that blocks payment-to-play.
 */
using Quartz;
using Stateless;
using Volo.Abp.DependencyInjection;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Dog;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.HW;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.QH.Worker;
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.Services.PayMent;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.Options;
using Microsoft.Extensions.Options;
using NORDALIO.Player.Services.EMuns;
using NORDALIO.Player.Services.Database;
using Microsoft.Extensions.Logging;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using NORDALIO.Player.Services.GameHandlers;
using NormalModels;
using Volo.Abp.ObjectMapping;
using System.Net.Sockets;
using static NORDALIO.Player.Services.GameHandlers.GAMERPC;
using NORDALIO.Player.Services.Utils;
using Volo.Abp;
using NORDALIO.RPC;
using NORDALIO.General.Domain;
using NPOI.Util;
using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using System.Reflection.PortableExecutable;
using Newtonsoft.Json.Linq;
using NORDALIO.Player.Services.HW.MDB;
using System.Linq.Expressions;

namespace NORDALIO.Player._U3D
{
	public class StateService : IFSMTrigger<EMainTrigger>, IFSM, IStateServiceInit,
		ILocalEventHandler<EMCSignal>, ILocalEventHandler<FSMEvent<EMainTrigger>>

	{
		/// <summary>
		/// Stays null until Start runs, so FSM and Trigger must not be used before then.
		/// </summary>
		protected global::Stateless.StateMachine<EMainState, EMainTrigger> fsm_main;
		private readonly ILocalEventBus bus;
		private readonly DBHelper db;
		private readonly DogInit dog;
		private readonly GAMERPC game;
		private readonly GameInit gameserver;
		private readonly Host host;
		private readonly HWRPC hw;
		private readonly LanInit lan;
		private readonly ILogger<StateService> log;
		private readonly IObjectMapper mapper;
		private readonly NetInit net;
		private readonly PassWordService pw;
		private readonly UIRpcClientAdapter uiAdapter;
		private readonly ReadyPlayStates readyPlayStates;
		private readonly ReplayInfoService replay;
		private readonly ReporterService report;
		private readonly UIConnectInit uiInit;
		private readonly IUI_Client_Reports uiReports;
		private readonly UIRpcService uiClient;
		private readonly IUI_Client_LoadGames uiLoadGames;
		private readonly IUI_Client_Logo uiLogo;
		private readonly IRPCReceive uiService;
		private readonly IOptionsMonitor<NormalConfig> op_Normal;
		private readonly IUI_Client_Pay uiShowPay;
		private readonly IUI_Client_ShowProcess uiShowProcess;
		/// <summary>
		/// Holds the last emergency-stop value received. While it is true, the ReadyPlay guard
		/// refuses to leave NeedPay.
		/// </summary>
		private bool emc = false;

		public StateService(UIConnectInit uiInit, IUI_Client_Reports uiReports, UIRpcService uiClient,
			Host host, IUI_Client_Pay uiShowPay, IUI_Client_ShowProcess uiShowProcess, DBHelper db,
			GAMERPC game, ReadyPlayStates readyPlayStates, IObjectMapper mapper, IUI_Client_LoadGames uiLoadGames, PassWordService pw, UIRpcClientAdapter uiAdapter, IUI_Client_Logo uiLogo, LanInit lan, DogInit dog,
			NetInit net, GameInit gameserver, HWRPC hw, ReplayInfoService replay, ReporterService report, IRPCReceive uiService
			, IOptionsMonitor<NormalConfig> op_normal, ILocalEventBus bus, ILogger<StateService> log)
		{
			this.log = log;
			this.host = host;
			this.uiShowPay = uiShowPay;
			this.uiShowProcess = uiShowProcess;
			this.db = db;
			this.game = game;
			this.readyPlayStates = readyPlayStates;
			this.mapper = mapper;
			this.uiLoadGames = uiLoadGames;
			this.pw = pw;
			this.uiAdapter = uiAdapter;
			this.uiLogo = uiLogo;
			this.lan = lan;
			this.dog = dog;
			this.net = net;
			this.gameserver = gameserver;
			this.hw = hw;
			this.replay = replay;
			this.report = report;
			this.uiInit = uiInit;
			this.uiReports = uiReports;
			this.uiClient = uiClient;
			this.uiService = uiService;
			this.op_Normal = op_normal;
			this.bus = bus;
		}

		public StateMachine<EMainState, EMainTrigger> FSM
		{
			get
			{
				return fsm_main;
			}
		}

		public async Task HandleEventAsync(EMCSignal eventData)
		{
			{
				// Shows the stop on the UI first, then records it. The EMC hardware handler
				// compares the next signal against this stored value.
				uiAdapter.UI.ShowEMC(eventData.Stop);
				emc = eventData.Stop;
			}
		}

		public void Start()
        {
			// Console.Clear throws when no console is attached, so the error is swallowed.
			try { Console.Clear(); } catch { }
            // The machine starts in Null, which permits only Init.
            fsm_main = new global::Stateless.StateMachine<EMainState, EMainTrigger>(EMainState.Null);
			SetUI();
			SetFSMInfo();
			SetFSMMain();
			FSMHelper.SetGraph(fsm_main);
            SetEvents();
			Console.WriteLine("Local Ver : " + VerHelper.GetUpdateLogVer() + Environment.NewLine);
            // Init is fired last, so the entry actions it sets off run against a fully configured
            // machine with its event hooks in place.
            Trigger(EMainTrigger.Init);
		}
		/// <summary>
		/// With an argument, the call builds a parameterised trigger from the argument's runtime
		/// type. That type must match the configured one: C_ProgressMSG_Timespan for CurrentPlay,
		/// int for ReadyGO. Exceptions thrown by Fire, including those from entry or exit actions,
		/// are logged here and not rethrown.
		/// </summary>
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

		protected void SetFSMInfo()
		{
            fsm_main.OnTransitionCompleted(s =>
            {
                log.LogInformation($"FSM - from {s.Source} to {s.Destination} by {s.Trigger} ");
            });

            // Replaces Stateless's default, which throws, with a handler that does nothing. A
            // trigger that is not permitted in the current state, or whose guard fails, is dropped
            // silently.
            fsm_main.OnUnhandledTrigger((s, e) =>
            {

            });
        }

        private void SetEvents()
        {
            hw.EMCRecived += (s, e) =>
            {
				// EMC signals are ignored completely on VR machines.
				if (op_Normal.CurrentValue.MachineType == EMachineType.VR)
				{
					return;
				}
                // The host is told only when the signal differs from the stored emc. The stored
                // value is updated later, through the EMCSignal published below.
                if (e != emc)
                {
                    host.Send(new BaseEventArg<EAppCmd>(EAppCmd.Stopsignal, e));
                }
                // Both publishes are waited on synchronously, inside a plain event handler.
                // FSMEvent reaches the machine through HandleEventAsync, which calls Trigger.
                bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.ReadEMC, e)).Wait();
                bus.PublishAsync(new EMCSignal(e)).Wait();
            };
            uiClient.NeedSend += (s, e) =>
            {
                // Only requests whose Parent flag is set are handled.
                if (!e.Parent) return;

                switch (e.cmd)
                {
                    case "LoadGames":
                        // Game loading is ignored while the machine is still in PassWord.
                        if (fsm_main.IsInState(EMainState.PassWord))
                        {
                            return;
                        }
                        uiLoadGames.LoadGames(gameserver.Init());
                        break;
                    case "GetReports":
                        // A null report list from the database ends up sending an empty list. Game
                        // names are localised using the language setting.
                        List<NETDATA_Statistics>? items = db.GetReports()?.ConvertAll(o => mapper.Map<PlayReport, NETDATA_Statistics>(o));
                        var lans = db.GetGameNames(db.GetVal<int>("语言"));
                        items?.ForEach(o =>
                        {
                            o.Name = GameUtil.GetName(o.Name, lans);
                        });
                        uiReports.SendReports(items ?? new());
                        break;
                    case "States":


                        // Maps machine state to UI state: NeedPay becomes GameIdle, NotReady
                        // becomes GamePay, and Ready (including its substates PrepareReady and
                        // Playing) becomes GamePlay. Any other state keeps the previous value, and
                        // uiService is notified only when the value changes.
                        var curstate = uiClient.State;
                        if (fsm_main.IsInState(EMainState.NeedPay))
                        {
                            uiClient.State = NETENUM_GAME_STATE.GameIdle;
                        }
                        else if (fsm_main.IsInState(EMainState.NotReady))
                        {
                            uiClient.State = NETENUM_GAME_STATE.GamePay;
                        }
                        else if (fsm_main.IsInState(EMainState.Ready))
                        {
                            uiClient.State = NETENUM_GAME_STATE.GamePlay;
                        }
                        if (curstate != uiClient.State)
                        {
                            uiService.GameState(uiClient.State);
                        }
                        break;
                    case "Game":
                        break;
                }

            };
        }

        private void SetUI()
        {
        }

		public async Task HandleEventAsync(FSMEvent<EMainTrigger> eventData)
		{
			// ShowWelcome is consumed without firing anything. Every other trigger is forwarded to
			// Trigger together with its argument.
			if (eventData.Trigger == EMainTrigger.ShowWelcome)
			{
				return;

			}
			Trigger(eventData.Trigger, eventData.Arg);
		}

        #region FSM For MainStates
		/// <summary>
		/// Returns true only when at least one payment method (coin, QR or card) is enabled and the
		/// current game's price is above zero. For example, coin enabled with price 0 gives false,
		/// and card enabled with price 5 gives true.
		/// </summary>
		protected bool CheckNeedPay()
		{
			PayInfoDto dto = new PayInfoDto();
			dto.HasCoin = db.GetVal<bool>("使用投币");
			dto.HasQR = db.GetVal<bool>(MainData.使用微信支付);
			dto.HasCard = db.GetVal<bool>("使用刷卡");
			return (dto.HasCoin || dto.HasQR || dto.HasCard) && gameserver.GetCurrentDto().Price > decimal.Zero;
		}

		private void SetFSMMain()
		{

			fsm_main.Configure(EMainState.Null)
				.Permit(EMainTrigger.Init, EMainState.AfterInit);
			fsm_main.Configure(EMainState.AfterInit)
				.OnEntry(() =>
				{
					lan.Init();
					dog.Init();
                    // Fires Dai from inside the entry action, so the machine moves straight on to
                    // PassWord.
                    Trigger(EMainTrigger.Dai);
				}
				)
				.Permit(EMainTrigger.Dai, EMainState.PassWord);
			fsm_main.Configure(EMainState.PassWord)
				.OnEntry(() =>
				{
					net.Init();
					hw.Init();
                    // PassWord is reached only through Dai from AfterInit, which itself is reached
                    // only from Null, so this Coin subscription is added once. Each coin is
                    // republished as a PayMentEvent.
                    hw.Coin += (s, e) =>
                    {
					    bus.PublishAsync<PayMentEvent>(new PayMentEvent()
						    {
							    Message = "Local coin",
							    Coin = e,		
						    });
                    };

					replay.Check();
					// Reads replay.playingReport after replay.Check has run.
					report.Current = replay.playingReport;
					new LogoInit(db, uiLogo).Init();
                    uiInit.Init();

                    App.flag.Set();

					Trigger(EMainTrigger.Skip);
                }).Permit(EMainTrigger.Skip, EMainState.NeedPay);
			fsm_main.Configure(EMainState.NeedPay)
				
				.PermitIf<C_ProgressMSG_Timespan>(new global::Stateless.StateMachine<EMainState, EMainTrigger>.TriggerWithParameters<C_ProgressMSG_Timespan>(EMainTrigger.CurrentPlay), EMainState.Playing, s =>
				{
					if (replay.LastIsPlay)
					{
						return true;
					}

					return false;
				});

            // ImmediatedReady also enters Playing without creating a new report.
            fsm_main.Configure(EMainState.NeedPay).Permit(EMainTrigger.ImmediatedReady, EMainState.Playing);
            // In NeedPay, ReadySession only stops the game and leaves the state unchanged.
            fsm_main.Configure(EMainState.NeedPay)
				.Action(EMainTrigger.ReadySession, () =>
				{
					game.Stop();
                });
			// Ready is the superstate of PrepareReady and Playing. Its exit runs only when the
			// machine leaves both, not on the move from PrepareReady to Playing. The report is
			// ended on a background task, while game.Stop runs synchronously.
			fsm_main.Configure(EMainState.Ready)
				.OnExit(() =>
				{
					new System.Threading.Tasks.Task(() =>
					{
						try { report.End(); }
						catch(Exception ex) 
						{
                            log.LogCritical("Save the record failure");
                            log.LogError(ex, "");
                        }
					}).Start();
					game.Stop();
				})
				.OnEntry(() =>
				{

					// The PayClickEvent with Exit set is published on a background task, so the
					// transition does not wait for it.
					new System.Threading.Tasks.Task(() =>
					{
                         bus.PublishAsync(new PayClickEvent
                        {
                            Exit = true
                        }).Wait();

                    }).Start();
				});
            fsm_main.Configure(EMainState.PrepareReady)
                .SubstateOf(EMainState.Ready);
            fsm_main.Configure(EMainState.Playing)
                .SubstateOf(EMainState.Ready);
            fsm_main.Configure(EMainState.PrepareReady)
			.OnEntry(() =>
			{
				
				// Selects the game whose code matches AppStates.CurrentPlay.GameCode.
				var sel = gameserver.AllDtos.FirstOrDefault(o => o.GameCode == AppStates.CurrentPlay.GameCode);
				replay.playingDto = sel;

                uiShowProcess.ShowProcess(new C_ProgressMSG_Timespan());
				
				game.Prepare(AppStates.CurrentPlay.Selectes, replay.playingDto.GameCode);
                
                // readyPlayStates is initialised with the same selections and game code passed to
                // game.Prepare. Its later readiness checks depend on them.
                readyPlayStates.Init(AppStates.CurrentPlay.Selectes, replay.playingDto.GameCode);

                uiService.PrepareGame();
            });


			// ChangeSelected moves to Playing without waiting for readiness.
			fsm_main.Configure(EMainState.PrepareReady)
				.Permit(EMainTrigger.ChangeSelected, EMainState.Playing);
			fsm_main.Configure(EMainState.PrepareReady)
				.Action<int>(EMainTrigger.ReadyGO, e =>
				{
					// ReadyGO carries an int argument, which is passed to readyPlayStates.Ready.
					// The move to Playing happens only once CanPlay returns true.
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
					// A new report is created, the play started and payment taken only on a fresh
					// start, such as through ReadyGO or ChangeSelected. The resume paths,
					// ImmediatedReady and CurrentPlay, keep the existing report.
					if (o.Trigger != EMainTrigger.ImmediatedReady && o.Trigger != EMainTrigger.CurrentPlay)
					{
						replay.playingReport = new PlayReport
						{
							GameCode = replay.playingDto.GameCode,
							GameName = replay.playingDto.Name,
							PayType = AppStates.CurrentPlay.PayType,
							PlayPeople = AppStates.CurrentPlay.Players,
							UnitPrice = float.Parse(AppStates.CurrentPlay.UnitPrice.ToString()),
							Totle = float.Parse(AppStates.CurrentPlay.TotalPrice.ToString()),
							ActualPeople = readyPlayStates.CurrentPlayPeople.Count,
						};

						report.Begin(replay.playingReport);

						replay.SavePlayingReport();
						game.PlaySync(readyPlayStates.Game, readyPlayStates.CurrentPlayPeople);

                        uiService.PlayGame();
                        // Charges the play's total price through AppStates.Pay after the game and
                        // the UI have started.
                        AppStates.Pay.Pay(AppStates.CurrentPlay.TotalPrice);
					}
				}).OnExit(() =>
				{
					// Leaving Playing, for any reason, stops the replay tracking.
					replay.StopPlay();
				});
			fsm_main.Configure(EMainState.Playing)
				.Permit(EMainTrigger.PlayTimeout, EMainState.NeedPay);
			// A play timeout shows PlayOver on the UI in addition to returning to NeedPay.
			fsm_main.Configure(EMainState.Playing)
				.Action(EMainTrigger.PlayTimeout, () =>
				{
					uiAdapter.UI.PlayOver();
				});
			// PermitIf with no guard arguments acts as an unconditional Permit.
			fsm_main.Configure(EMainState.Playing)
				.PermitIf(EMainTrigger.ReadySession, EMainState.NeedPay);
			fsm_main.Configure(EMainState.Playing)
				.Permit(EMainTrigger.ReadyTimeout, EMainState.NeedPay);
			fsm_main.Configure(EMainState.Playing)
				.Action<C_ProgressMSG_Timespan>(EMainTrigger.CurrentPlay, s =>
				{
                    uiShowProcess.ShowProcess(s);
                    report.Running(s.now);
                });
			fsm_main.Configure(EMainState.NeedPay).PermitIf(EMainTrigger.ReadyPlay, EMainState.PrepareReady, () =>
			{
				// Leaves NeedPay only when all three conditions hold. For example, with 10 paid
				// and a total price of 20, the machine stays in NeedPay. This guard reads
				// CurrentSelected, while the later states read CurrentPlay.
				return AppStates.Pay.CurrentMoney >= AppStates.CurrentSelected.TotalPrice && !emc && AppStates.CurrentSelected.Selectes[0];

			});
			fsm_main.Configure(EMainState.NeedPay).Action(EMainTrigger.ReadyPlay, () =>
			{
				// Logs the values that the ReadyPlay guard checks, including which condition would
				// block the move.
				log.LogInformation($"CofirmContent Scram situation {emc}");
				log.LogInformation($"CofirmContent The number one player {AppStates.CurrentSelected.Selectes[0]}");

				if (AppStates.Pay.CurrentMoney < AppStates.CurrentSelected.TotalPrice)
				{

					log.LogInformation($"CofirmContent Can't play pay {AppStates.Pay.CurrentMoney} {AppStates.CurrentSelected.TotalPrice}");
				}
				if (emc || !AppStates.CurrentSelected.Selectes[0])
				{

					Console.WriteLine("CofirmContent Can't play in the scram");
				}
			});
		}
		#endregion
	}
}
