using NORDALIO.Player.Services;
using Stateless;

namespace NORDALIO.Player.LoopTest
{
    // Action<int> / Action<C_ProgressMSG_Timespan> on the loop test's state machine
    public static class LoopTestFSMActions
    {
        public static StateMachine<LoopTestFSM.EState, LoopTestFSM.ETrigger>.StateConfiguration Action<TArg>(this StateMachine<LoopTestFSM.EState, LoopTestFSM.ETrigger>.StateConfiguration config, LoopTestFSM.ETrigger trigger, Action<TArg> action)
            => config.ActionArg(trigger, action);
    }
}
