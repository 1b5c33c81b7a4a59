/*
 * Root view model that only groups the four section view models, so one window can bind to each of
 * them as a property. They are the singletons that ConfigModule registers.
 */
using NORDALIO.General.Share;
using NORDALIO.Player.Services.Options;
using NORDALIO.UI.QH;

namespace NORDALIO.Player._Config
{
    public class ConfigVM : VMBase
    {

        public NormalVM Vm_Noraml { get; }
        public TestVM Vm_Test { get; }
        public HWVM Vm_HW { get; }
        public CastScreenVM Vm_Cast { get; }

        public ConfigVM(TestVM vm_Test, NormalVM vm_noraml
            , HWVM vmhw
            , CastScreenVM vm_Cast)
        {
            Vm_Noraml = vm_noraml;
            Vm_Test = vm_Test;
            Vm_HW = vmhw;

            Vm_Cast = vm_Cast;
        }

    }
}
