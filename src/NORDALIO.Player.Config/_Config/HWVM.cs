/*
 * View model for serial-port settings: the port name and baud rate, plus a list of available ports
 * that can be refreshed. The starting values come from HWConfig into the backing fields, so
 * construction publishes nothing. Each changed value is published as a SetConfigDto on the local
 * event bus, waited on, and confirmed with a message box.
 */
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.Options;
using Volo.Abp.EventBus.Local;
using NORDALIO.General.Share;
using NORDALIO.Player.Services.Options;
using NORDALIO.UI.QH;

namespace NORDALIO.Player._Config
{
    public class HWVM : VMBase
    {
        /// <summary>
        /// Stays empty until the refresh command runs; nothing fills it at construction.
        /// </summary>
        public ObservableCollection<string> coms { get; set; } = new();
        private readonly ILocalEventBus bus;
        public HWVM(IOptions<HWConfig> op, ILocalEventBus bus)
        {
            var config = op.Value;
            _b_COM = config.com_name;
            _b_Baund = config.com_baund;

            this.bus = bus;
        }

        int _b_Baund;

        public int b_Baund
        {
            get => _b_Baund; 
            set
            {
                // Assigning the same value does nothing; b_COM follows the same rule.
                if (_b_Baund != value)
                {
                    _b_Baund = value;
                    var data = new SetConfigDto()
                    {
                        Name = "nordalio2.hw.com_baund",
                        Value = value
                    };

                    this.bus.PublishAsync(data).Wait();
                    MessageBox.Show("Save completion");
                }
            }
        }

        string _b_COM;
        public string b_COM
        {
            get => _b_COM; 
            set
            {
                if (_b_COM != value)
                {
                    _b_COM = value;
                    var data = new SetConfigDto()
                    {
                        Name = "nordalio2.hw.com_name",
                        Value = value
                    };

                    this.bus.PublishAsync(data).Wait();
                    MessageBox.Show("Save completion");
                }
            }
        }

        /// <summary>
        /// A new RelayCommand is created each time this is read.
        /// </summary>
        public ICommand cmd_freashCom => new RelayCommand(freashCom);

        private async void freashCom()
        {
            // The list is cleared before the await, so the old names disappear at once. The loop
            // after the await resumes on the context that invoked the command.
            coms.Clear();

            var data = await Task.Run(() => SerialPort.GetPortNames());
            foreach (var item in data)
            {
                coms.Add(item);
            }
        }
    }
}
