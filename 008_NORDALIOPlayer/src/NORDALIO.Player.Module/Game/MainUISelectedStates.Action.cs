using Stateless;

namespace NORDALIO.Player.Services
{
    // Action<int> on the knob state machine (see FSMActionExtensions)
    public static class MainUISelectedStatesActions
    {
        public static StateMachine<MainUISelectedStates.ESelectedStates, MainUISelectedStates.ESelectedE>.StateConfiguration Action<TArg>(this StateMachine<MainUISelectedStates.ESelectedStates, MainUISelectedStates.ESelectedE>.StateConfiguration config, MainUISelectedStates.ESelectedE trigger, Action<TArg> action)
            => config.ActionArg(trigger, action);
    }
}
