using NORDALIO.Player.Services;
using Stateless;

namespace NORDALIO.Tests.App
{
    // The Action extension as StateService configures PrepareReady/Playing/NeedPay, fired as StateService.Trigger fires.
    public class FsmActionTests
    {
        [Fact]
        public void Action_RunsOncePerFire_BeforeTheGuardAfterIt_AndLetsThePermitOrUnhandledDecide()
        {
            var log = new List<string>();
            var ready = new List<int>();
            var fsm = new StateMachine<EMainState, EMainTrigger>(EMainState.PrepareReady);
            fsm.OnUnhandledTrigger((s, t) => log.Add("unhandled " + t));
            fsm.Configure(EMainState.PrepareReady)
                .Action<int>(EMainTrigger.ReadyGO, e => { ready.Add(e); log.Add("ready " + e); })
                .PermitIf(EMainTrigger.ReadyGO, EMainState.Playing, () => { log.Add("guard " + ready.Count); return ready.Count == 2; });
            fsm.Configure(EMainState.Playing).Permit(EMainTrigger.PlayTimeout, EMainState.NeedPay);
            fsm.Configure(EMainState.Playing).Action(EMainTrigger.PlayTimeout, () => log.Add("play over"));
            fsm.Configure(EMainState.NeedPay).Action(EMainTrigger.ReadySession, () => log.Add("stop"));
            void Fire(EMainTrigger t, object arg) => fsm.Fire(new StateMachine<EMainState, EMainTrigger>.TriggerWithParameters(t, arg.GetType()), arg);

            Fire(EMainTrigger.ReadyGO, 0);
            Assert.Equal(EMainState.PrepareReady, fsm.State);
            Fire(EMainTrigger.ReadyGO, 3);
            Assert.Equal(EMainState.Playing, fsm.State);
            fsm.Fire(EMainTrigger.PlayTimeout);
            fsm.Fire(EMainTrigger.ReadySession);

            Assert.Equal(EMainState.NeedPay, fsm.State);
            Assert.Equal(new[] { "ready 0", "guard 1", "unhandled ReadyGO", "ready 3", "guard 2", "play over", "stop", "unhandled ReadySession" }, log);
        }
    }
}
