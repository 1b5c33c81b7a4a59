/*
 * View model for five debug trace switches read from DebugConfig. The constructor fills the
 * backing fields directly, so startup publishes nothing. Unlike the other view models, each setter
 * publishes its setting, waits for it and shows a message box on every assignment, even when the
 * value has not changed.
 */
using System.Windows;
using Microsoft.Extensions.Options;
using Volo.Abp.EventBus.Local;
using NORDALIO.General.Share;
using NORDALIO.Player.Services.Options;
using NORDALIO.UI.QH;

namespace NORDALIO.Player._Config
{
    public class TestVM : VMBase
    {
        bool _b_TraceGameInit;
        public TestVM(IOptions<DebugConfig> op, ILocalEventBus bus)
        {
            var c = op.Value;
            // b_TraceGameInit is backed by the TraceGameFinder option and is saved under that name
            // as well.
            _b_TraceGameInit = c.TraceGameFinder;

            _b_TraceNet = c.TraceNet;
            _b_TraceUINet = c.TraceUINet;
            _b_TraceUIUdp = c.TraceUIUdp;
            _b_TraceEmergencyKey = c.TraceEmergencyKey;

            this.bus = bus;
        }

        public bool b_TraceUINet
        {
            get => _b_TraceUINet;
            set
            {
                _b_TraceUINet = value;
                // The setting names follow the "nordalio2" then "debug" section path that
                // OptionsModule binds DebugConfig to. For example, setting this to true twice
                // publishes twice and shows two messages.
                var data = new SetConfigDto()
                {
                    Name = "nordalio2.debug.TraceUINet",
                    Value = value
                };
                // Wait holds the setter, and so the calling thread, until the bus returns; the
                // message box shows only after that.
                this.bus.PublishAsync(data).Wait();
                MessageBox.Show("Save completion");
            }
        }

        public bool b_TraceUIUdp
        {
            get => _b_TraceUIUdp;
            set
            {
                _b_TraceUIUdp = value;
                var data = new SetConfigDto()
                {
                    Name = "nordalio2.debug.TraceUIUdp",
                    Value = value
                };
                this.bus.PublishAsync(data).Wait();
                MessageBox.Show("Save completion");
            }
        }

        public bool b_TraceNet
        {
            get => _b_TraceNet; 
            set
            {
                _b_TraceNet = value;
                var data = new SetConfigDto()
                {
                    Name = "nordalio2.debug.TraceNet",
                    Value = value
                };
                this.bus.PublishAsync(data).Wait();
                MessageBox.Show("Save completion");
            }
        }

        public bool b_TraceEmergencyKey
        {
            get => _b_TraceEmergencyKey;
            set
            {
                _b_TraceEmergencyKey = value;
                var data = new SetConfigDto()
                {
                    Name = "nordalio2.debug.TraceEmergencyKey",
                    Value = value
                };
                this.bus.PublishAsync(data).Wait();
                MessageBox.Show("Save completion");
            }
        }

        public bool b_TraceGameInit
        {
            get => _b_TraceGameInit; 
            set
            {
                _b_TraceGameInit = value;
                var data = new SetConfigDto()
                {
                    Name = "nordalio2.debug.TraceGameFinder",
                    Value = value
                };
                this.bus.PublishAsync(data).Wait();
                MessageBox.Show("Save completion");
            }
        }

        private bool _b_TraceUINet;

        private ILocalEventBus bus;
        private bool _b_TraceUIUdp;
        private bool _b_TraceNet;
        private bool _b_TraceEmergencyKey;
    }
}
