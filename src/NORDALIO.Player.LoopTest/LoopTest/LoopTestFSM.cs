/*
 * Runs the loop test as a Stateless state machine. Once the network and game services finish
 * initializing on a background task, the machine idles. A start trigger then begins a repeating
 * cycle: prepare a random game on the online chairs, wait for their ready signals, play it, count
 * the outcome and restart after a ten-second countdown. Triggers arrive through the local event
 * bus in HandleEventAsync, published by the view model's buttons and the network receive server.
 * Each transition updates the view model's counters, progress and state text.
 */
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.GameHandlers;
using NORDALIO.UI.QH;
using MimeKit;
using Microsoft.Extensions.Logging;
using Quartz;
using Stateless;
using System.Windows;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using Volo.Abp.ObjectMapping;

namespace NORDALIO.Player.LoopTest
{
    public class LoopTestFSM : ILocalEventHandler<FSMEvent<LoopTestFSM.ETrigger>>
    {
        /// <summary>
        /// Per-chair online flags from the latest 准备游戏 entry, where index 0 is chair 1; empty until
        /// the first preparation.
        /// </summary>
        public List<bool> Selecteds { get; private set; }

        //运行中
        //准备游戏
        //运行游戏
        //结束
        public enum EState
        {
            初始化,
            空闲,
            运行中,
            准备游戏,
            运行游戏,
            结束中,
        }

        public enum ETrigger
        {
            开始,
            停止,
            初始化完毕,
            从机准备好,
            播放出错,
            播放结束,
            结束完毕,
            播放进度,
            一号机不在线
        }

        private readonly LoopTestNetInit net;
        private readonly ReadyPlayStates readyPlayStates;
        private readonly LoopTestVM ui;
        private readonly GameInit gameserver;
        private readonly NORDALIO.Player.Services.Connects.Host host;
        private readonly Microsoft.Extensions.Logging.ILogger<LoopTestVM> log;
        private readonly GAMERPC game;


        private StateMachine<EState, ETrigger> fsm_main;


        public LoopTestFSM(LoopTestVM ui, LoopTestNetInit net, GameInit gameserver, NORDALIO.Player.Services.Connects.Host host, Microsoft.Extensions.Logging.ILogger<LoopTestVM> log, GAMERPC game, ReadyPlayStates readyPlayStates)
        {
            this.ui = ui;
            this.net = net;
            this.gameserver = gameserver;
            this.host = host;
            this.log = log;
            this.game = game;
            this.readyPlayStates = readyPlayStates;
        }

        internal void Init()
        {

            // Six connection indicators with Index 1 to 6, which Host_ConnectedChanged later
            // addresses by position 0 to 5.
            for (int i = 0; i < 6; i++)
            {
                ui.b_Connects.Add(new ConnectDto { Index = i + 1 });
            }

            this.fsm_main = new StateMachine<EState, ETrigger>(EState.初始化);
            fsm_main.OnTransitionCompleted(s =>
            {
                ShowMsg($"{DateTime.Now:MM:dd HH:mm:ss} 从 [{s.Source}] 状态 改变为 [{s.Destination}] 通过事件 <{s.Trigger}> ");

                VMBaseHelper. RS(ui, o => o.b_State, s.Destination.ToString());
            });
            // The empty handler makes Stateless ignore triggers that are not permitted, or whose
            // guards fail, instead of throwing. For example, 开始 while already running does
            // nothing.
            fsm_main.OnUnhandledTrigger((st, t) =>
            {
            });
            host.ConnectedChanged += Host_ConnectedChanged;

            fsm_main.Configure(EState.初始化)
                .Permit(ETrigger.初始化完毕, EState.空闲);

            fsm_main.Configure(EState.空闲)
                .PermitIf(ETrigger.开始, EState.准备游戏, (() =>
                {
                    if (!host.GetOnlineCharts.Any(o => o == 1))
                    {
                        ShowMsg("一号机不在线");
                        return false;
                    }
                    if (!gameserver.AllDtos.Any())
                    {
                        ShowMsg($"数据库没有游戏");
                        return false;
                    }
                    return true;
                }));


            // Transitions declared on 运行中 are inherited by its substates, so 停止 or 一号机不在线 returns
            // to 空闲 from 准备游戏, 运行游戏 or 结束中.
            fsm_main.Configure(EState.运行中)
                .Action(ETrigger.停止, () =>
                {
                    game.Stop();
                })
                .Permit(ETrigger.停止, EState.空闲)
                .Permit(ETrigger.一号机不在线, EState.空闲)
                ;

            // This entry action runs only when coming from outside 运行中, so the pool is rebuilt on
            // each start. It is kept across the 结束中 to 准备游戏 loop, which keeps draws non-repeating.
            fsm_main.Configure(EState.运行中)
                .OnEntry(() =>
                {
                    //改变游戏池
                    games = new RandomGameAlgorithm(gameserver.AllDtos.Select(o => o.GameCode));
                });

            fsm_main.Configure(EState.准备游戏)
                .SubstateOf(EState.运行中)
                .OnEntry(() =>
                {
                    //计算机器数量
                    Selecteds = ConvertChairs() ?? new List<bool>();

                    //要求一号机在线
                    if (!Selecteds.Any() || Selecteds[0] != true)
                    {
                        // Chair 1 must be online. The inherited transition returns to 空闲 and the
                        // rest of this entry is skipped.
                        fsm_main.Fire(ETrigger.一号机不在线);
                        return;
                    }

                    // Draws a game and removes it from the pool; 运行游戏 reads the same pick through
                    // GetCurrentGame.
                    var game = games.OutputCurrentGame();
                    ShowMsg("准备游戏 [" + game + "]");
                    this.game.Prepare(Selecteds, game);
                    //为从等待准备信号,编辑初次准备数值
                    readyPlayStates.Init(Selecteds, game);

                    VMBaseHelper.RS(ui, o => o.b_Total, ui.b_Total + 1);
                    VMBaseHelper.RS(ui, o => o.b_Progress, 0d);

                    // Watchdog that polls every 100 ms and exits once the state leaves 准备游戏. If
                    // ready signals have not moved it on within five minutes, 播放出错 ends the round
                    // as a failure.
                    Task task = new Task(() =>
                    {
                        DateTime _dt = DateTime.Now;
                        //5分钟超时
                        while (DateTime.Now - _dt < TimeSpan.FromMinutes(5))
                        {
                            Thread.Sleep(100);
                            if (!fsm_main.IsInState(EState.准备游戏)) return;
                        }
                        fsm_main.Fire(ETrigger.播放出错);
                    });
                    task.Start();
                });

            fsm_main.Configure(EState.准备游戏)
                .Action<int>(ETrigger.从机准备好, index =>
                {
                    // index is zero-based: the receive server passes the machine number minus one.
                    readyPlayStates.Ready(index);
                })
                .PermitIf(ETrigger.从机准备好, EState.运行游戏, () =>
                {
                    // Only the ready signal that makes CanPlay true moves to 运行游戏; earlier ones
                    // leave the state unchanged.
                    return readyPlayStates.CanPlay();
                })
                .Permit(ETrigger.播放出错, EState.结束中)
                ;

            fsm_main.Configure(EState.运行游戏)
                .SubstateOf(EState.运行中)
                .OnEntry(() =>
                {
                    var game = games.GetCurrentGame();
                    ShowMsg("运行游戏 [" + game + "]");
                    this.game.PlaySync(game, readyPlayStates.CurrentPlayPeople);
                   
                })
                .Permit(ETrigger.播放出错, EState.结束中)
                .Permit(ETrigger.播放结束, EState.结束中)
                .Action<C_ProgressMSG_Timespan>(ETrigger.播放进度, (s) =>
                {
                    // Rounds to two decimals through a string, e.g. 37.456 becomes "37.46" and
                    // then 37.46.
                    VMBaseHelper.RS(ui, o => o.b_Progress, double.Parse(s.GetPercentage().ToString("F2")));
                })
                ;

            fsm_main.Configure(EState.结束中)
                .SubstateOf(EState.运行中)
                .Permit(ETrigger.结束完毕, EState.准备游戏)
                .OnEntry((s) =>
                {

                    // This state is entered only by 播放出错 or 播放结束, so each round adds one to NG or
                    // OK.
                    game.Stop();
                    if (s.Trigger == ETrigger.播放出错)
                    {
                        VMBaseHelper.RS(ui, o => o.b_NG, ui.b_NG + 1);
                    }

                    if (s.Trigger == ETrigger.播放结束)
                    {
                        VMBaseHelper.RS(ui, o => o.b_OK, ui.b_OK + 1);
                    }

                    // Success rate over started rounds, e.g. OK 3 of Total 4 gives "75.00%".
                    VMBaseHelper.RS(ui, o => o.b_Percentage, $"{(ui.b_OK * 100d / ui.b_Total):F2}%");

                    // Countdown shown as progress 0 to 90 over ten seconds. It quits if the state
                    // changes (e.g. 停止); otherwise 结束完毕 starts the next round in 准备游戏.
                    var task = new Task(() =>
                    {
                        ui.ShowMsg("10秒后结束游戏");
                        for (int i = 0; i < 10; i++)
                        {
                            VMBaseHelper.RS(ui, o => o.b_Progress, i * 10d);
                            Thread.Sleep(1000);
                            if (!fsm_main.IsInState(EState.结束中)) return;
                        }
                        if (fsm_main.IsInState(EState.结束中))
                        {
                            fsm_main.Fire(ETrigger.结束完毕);
                        }
                    });
                    task.Start();
                });

            // Runs off the calling thread so Init returns at once. 初始化完毕 moves the machine to 空闲
            // before App.flag is set.
            var task2 = new Task(() =>
            {
                net.Init();
                gameserver.Init();
                fsm_main.Fire(ETrigger.初始化完毕);
                App.flag.Set();
            });
            task2.Start();
        }



        private RandomGameAlgorithm games;

        /// <summary>
        /// Maps the host's 1-based online chair numbers to a list sized by the highest number, e.g.
        /// {1, 3} gives [true, false, true]. With none online, DefaultIfEmpty yields 0 and the list
        /// is empty.
        /// </summary>
        private List<bool> ConvertChairs()
        {
            var all = host.GetOnlineCharts;
            List<bool> ps = new();

            for (int i = 0; i < all.DefaultIfEmpty().Max(); i++)
            {
                ps.Add(false);
            }
            foreach (var item in all)
            {
                ps[item - 1] = true;
            }
            return ps;
        }

        /// <summary>
        /// On each connection change, queries machines M161 to M166 and shows v1 when offline and
        /// v2 when online.
        /// </summary>
        private void Host_ConnectedChanged(object? sender, bool e)
        {
            for (int a = 0; a < 6; a++)
            {
                var online = host.IsOnline(new MachineName($"M16{a + 1}"));
                VMBaseHelper.RS(ui.b_Connects[a], o => o.v1, online ? Visibility.Collapsed : Visibility.Visible);
                VMBaseHelper.RS(ui.b_Connects[a], o => o.v2, online ? Visibility.Visible : Visibility.Collapsed);
            }
        }

        private void ShowMsg(string v)
        {
            ui.ShowMsg(v);
            log.LogInformation(v);

        }

        /// <summary>
        /// When an argument is present, the parameterized trigger is built from the argument's
        /// runtime type. That type must match the configured one: int for 从机准备好 and
        /// C_ProgressMSG_Timespan for 播放进度.
        /// </summary>
        public async Task HandleEventAsync(FSMEvent<ETrigger> eventData)
        {
            if (eventData.Arg == null)
            {
                fsm_main.Fire(eventData.Trigger);
            }
            else
            {
                fsm_main.Fire(new StateMachine<EState, ETrigger>.TriggerWithParameters(eventData.Trigger, eventData.Arg.GetType()), eventData.Arg);
            }

        }
        /// <summary>
        /// v1 starts Visible and v2 Collapsed, so chairs show as offline until the first connection
        /// change.
        /// </summary>
        public class ConnectDto : VMBase
        {
            public int Index { get; set; }

            public Visibility v1 { get; set; }

            public Visibility v2 { get; set; } = Visibility.Collapsed;
        }
    }
}
