/*
 * View model for screen-casting settings: width, height, fps, cast type and a list of extra VLC
 * arguments. The values come from CastConfig once, at construction, and go straight into the
 * backing fields, so loading publishes nothing. Each later change to a scalar property publishes a
 * SetConfigDto on the local event bus, waits for that publish to finish, then shows a message box.
 * The argument list is published only when the save command runs.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Microsoft.Extensions.Options;
using Volo.Abp.EventBus.Local;
using NORDALIO.General.Share;
using NORDALIO.Player.Services.Options;
using NORDALIO.UI.QH;

namespace NORDALIO.Player._Config
{
    public class CastScreenVM : VMBase
    {
        /// <summary>
        /// Builds one entry per ECastType value, labelled with its enum name, for the type picker.
        /// </summary>
        public List<ComboBoxItem<ECastType>> CastTypes { get; set; } = Enum.GetValues<ECastType>().Select(o
            => new ComboBoxItem<ECastType>()
            {
                value = o,
                name = o.ToString()
            }).ToList();

        public CastScreenVM(IOptions<CastConfig> op, ILocalEventBus bus)
        {
            var c = op.Value;
            _b_w = c.CastScreen_width;
            _b_h = c.CastScreen_height;
            _b_fps = c.CastScreen_fps;
            _b_SelectedType = c.CastScreen_Type;
            // Each argument is wrapped so that the list rows can be edited in place.
            b_Arg = new(c.CastVLCArg.Select(o => new StringWrapper(o)));

            this.bus = bus;
        }

        /// <summary>
        /// Both getters build a new RelayCommand each time they are read.
        /// </summary>
        public ICommand c_Save => new RelayCommand(click_Save);
        public ICommand c_Add => new RelayCommand(click_Add);

        void click_Add()
        {
            // Adds an empty row, which is dropped on save unless text is typed into it.
            b_Arg.Add(new StringWrapper(""));
        }
        void click_Save()
        {
            // Blank and null entries are left out, e.g. ["--a", "", "--b"] is saved as ["--a",
            // "--b"].
            var tmp = b_Arg.Where(o => !string.IsNullOrEmpty(o.Value)).ToArray();
            var data = new SetConfigDto()
            {
                Name = "nordalio2.cast.CastVLCArg",
                Value = tmp.Select(o => o.Value).ToArray()
            };
            // Wait blocks the calling thread until the publish has completed, so the message box
            // appears only after that.
            this.bus.PublishAsync(data).Wait();
            MessageBox.Show("Save completion", "Info");

            // The list is rebuilt from the kept entries, so the editor no longer shows the removed
            // blank rows.
            b_Arg = new(tmp);
            RS(nameof(b_Arg));
        }
        public ObservableCollection<StringWrapper> b_Arg { get; set; }

        int _b_fps;
        public int b_fps
        {
            get => _b_fps;
            set
            {
                // Because of the equality check, assigning the current value publishes nothing and
                // shows no message. b_h, b_SelectedType and b_w follow the same pattern.
                if (_b_fps != value)
                {
                    _b_fps = value;
                    // The setting names follow the "nordalio2" then "cast" section path that
                    // OptionsModule binds CastConfig to.
                    var data = new SetConfigDto()
                    {
                        Name = "nordalio2.cast.CastScreen_fps",
                        Value = value
                    };
                    this.bus.PublishAsync(data).Wait();
                    MessageBox.Show("Save completion", "Info");
                }
            }
        }

        int _b_h;
        public int b_h
        {
            get => _b_h;
            set
            {
                if (_b_h != value)
                {
                    _b_h = value;
                    var data = new SetConfigDto()
                    {
                        Name = "nordalio2.cast.CastScreen_height",
                        Value = value
                    };
                    this.bus.PublishAsync(data).Wait();
                    MessageBox.Show("Save completion", "Info");
                }
            }
        }
        ECastType _b_SelectedType;
        public ECastType b_SelectedType
        {
            get => _b_SelectedType;
            set
            {
                if (_b_SelectedType != value)
                {
                    _b_SelectedType = value;
                    var data = new SetConfigDto()
                    {
                        Name = "nordalio2.cast.CastScreen_Type",
                        Value = value
                    };
                    this.bus.PublishAsync(data).Wait();
                    MessageBox.Show("Save completion", "Info");
                }
            }
        }
        int _b_w;
        public int b_w
        {
            get => _b_w;
            set
            {
                if (_b_w != value)
                {
                    _b_w = value;
                    var data = new SetConfigDto()
                    {
                        Name = "nordalio2.cast.CastScreen_width",
                        Value = value
                    };
                    this.bus.PublishAsync(data).Wait();
                    MessageBox.Show("Save completion", "Info");
                }
            }
        }

        private readonly ILocalEventBus bus;
    }
}
