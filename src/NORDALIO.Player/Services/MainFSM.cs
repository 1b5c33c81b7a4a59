using Quartz;
using Stateless;
using Stateless.Graph;
using Volo.Abp.BackgroundWorkers.Quartz;

namespace NORDALIO.Player.Services
{
    /// <summary>
    /// 主状态机 (StateService) 的状态
    /// </summary>
    public enum EMainState
    {
        Null,
        AfterInit,
        PassWord,
        NeedPay,
        Ready,
        PrepareReady,
        Playing,
        NotReady,
    }

    public interface IFSMTrigger<T>
    {
        void Trigger(T t, object arg = null);
    }

    public interface IFSM
    {
        StateMachine<EMainState, EMainTrigger> FSM { get; }
    }

    public interface IStateServiceInit
    {
        void Start();
    }

    public static class FSMHelper
    {
        /// <summary>
        /// 状态图 (dot) 输出到调试窗口
        /// </summary>
        public static void SetGraph<TState, TTrigger>(StateMachine<TState, TTrigger> sm)
        {
            System.Diagnostics.Debug.WriteLine(UmlDotGraph.Format(sm.GetInfo()));
        }
    }

    /// <summary>
    /// 触发时执行的动作, 可与同一触发的 Permit/PermitIf 并存: 作为不成立的守卫登记,
    /// 每次触发按登记顺序执行一次 (先于其后登记的守卫), 然后由其他转换或 OnUnhandledTrigger 处理
    /// </summary>
    public static class FSMActionExtensions
    {
        public static StateMachine<TState, TTrigger>.StateConfiguration Action<TState, TTrigger>(this StateMachine<TState, TTrigger>.StateConfiguration config, TTrigger trigger, Action action)
            => config.PermitReentryIf(trigger, () => { action(); return false; });

        // C# 只在接收者类型固定时接受单个类型实参 (Action<int>), 所以每个状态机一行
        public static StateMachine<EMainState, EMainTrigger>.StateConfiguration Action<TArg>(this StateMachine<EMainState, EMainTrigger>.StateConfiguration config, EMainTrigger trigger, Action<TArg> action)
            => config.ActionArg(trigger, action);
#if WINDOWS
        public static StateMachine<MainUISelectedStates.ESelectedStates, MainUISelectedStates.ESelectedE>.StateConfiguration Action<TArg>(this StateMachine<MainUISelectedStates.ESelectedStates, MainUISelectedStates.ESelectedE>.StateConfiguration config, MainUISelectedStates.ESelectedE trigger, Action<TArg> action)
            => config.ActionArg(trigger, action);

        // 旋钮的状态机以触发和参数 Fire<int>(trigger, arg)
        public static void Fire<TArg>(this StateMachine<MainUISelectedStates.ESelectedStates, MainUISelectedStates.ESelectedE> sm, MainUISelectedStates.ESelectedE trigger, TArg arg)
            => sm.Fire(new StateMachine<MainUISelectedStates.ESelectedStates, MainUISelectedStates.ESelectedE>.TriggerWithParameters<TArg>(trigger), arg);
#endif

        public static StateMachine<TState, TTrigger>.StateConfiguration ActionArg<TState, TTrigger, TArg>(this StateMachine<TState, TTrigger>.StateConfiguration config, TTrigger trigger, Action<TArg> action)
            => config.PermitReentryIf(new StateMachine<TState, TTrigger>.TriggerWithParameters<TArg>(trigger), a => { action(a); return false; });
    }

    /// <summary>
    /// 启动主状态机 (一次)
    /// </summary>
    public class MainWorker : QuartzBackgroundWorkerBase
    {
        private readonly IStateServiceInit state;

        public MainWorker(IStateServiceInit state)
        {
            this.state = state;
            JobDetail = JobBuilder.Create(GetType()).Build();
            Trigger = TriggerBuilder.Create().StartNow().Build();
        }

        public override Task Execute(IJobExecutionContext context)
        {
            state.Start();
            return Task.CompletedTask;
        }
    }
}
