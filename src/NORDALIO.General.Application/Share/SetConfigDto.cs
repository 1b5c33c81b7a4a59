// Settings events (the config tool's view models and the replay service publish them), handled by ConfigEventHandler.
using System;

namespace NORDALIO.General.Share
{
    // Name is a dotted path into app.json ("nordalio2.debug.TraceUINet").
    public class SetConfigDto
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ConfigHandlerEventArg
    {
        public string NAME { get; set; }
        public Type OptionType { get; set; }
        public SetConfigDto Arg { get; set; }
    }
}
