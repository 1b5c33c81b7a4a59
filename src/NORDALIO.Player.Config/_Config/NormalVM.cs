/*
 * View model for choosing the machine type. The choice is read from NormalConfig at construction.
 * When it changes, it is published as the "nordalio2.MachineType" setting, waited on, and
 * confirmed with a message box.
 */
using System.Windows;
using Microsoft.Extensions.Options;
using Volo.Abp.EventBus.Local;
using NORDALIO.General.Share;
using NORDALIO.Player.Services.EMuns;
using NORDALIO.Player.Services.Options;
using NORDALIO.UI.QH;

namespace NORDALIO.Player._Config
{
    public class NormalVM : VMBase
    {
        EMachineType _b_SelectedMachine;
        public EMachineType b_SelectedMachine
        {
            get => _b_SelectedMachine; 
            set
            {
                // Reassigning the current machine type neither publishes nor shows a message.
                if (value != _b_SelectedMachine)
                {
                    _b_SelectedMachine = value;
                    var data = new SetConfigDto()
                    {
                        Name = "nordalio2.MachineType",
                        Value = value
                    };

                    this.bus.PublishAsync(data).Wait();
                    MessageBox.Show($"Save completion");
                }
            }
        }

        /// <summary>
        /// Builds one entry per EMachineType value, labelled with its enum name.
        /// </summary>
        public List<ComboBoxItem> MachineTypes { get; set; } = Enum.GetValues<EMachineType>().Select(o 
            => new ComboBoxItem()
            {
                value = o,
                name = o.ToString()
            }).ToList();

        public NormalVM(IOptions<NormalConfig> op, ILocalEventBus bus)
        {
            var c = op.Value;
            // This sets the field, not the property, so startup does not publish or show a
            // message.
            _b_SelectedMachine = c.MachineType;

            this.bus = bus;
        }
        private readonly ILocalEventBus bus;
    }
}
