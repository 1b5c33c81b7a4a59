/*
 * Backs the loop test window. It holds the counters, progress, state text and message log that
 * LoopTestFSM updates, plus the six connection indicators and 24 effect toggles. The start and
 * stop buttons publish triggers on the local event bus. The effect, up and down controls send
 * commands straight to the host, and another button clears play records from the database.
 */
using NormalModels;

using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Share;
using NORDALIO.UI.QH;

using Dapper.Contrib.Extensions;
using System.Collections.ObjectModel;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;

namespace NORDALIO.Player.LoopTest
{
    /// <summary>
    /// One effect toggle with a 1-based Index. ValChanged fires only when Val actually changes and
    /// carries that index.
    /// </summary>
    public class EffDto : VMBase
    {
        public event EventHandler<int>? ValChanged;

        /// <summary>
        /// Names for the 24 effect slots, indexed by the zero-based constructor argument.
        /// </summary>
        static readonly string[] effname = new string[] {"扫腿","震背","震股","耳风","喷气","喷水","无","无","闪电","泡泡","雪花","烟雾","下雨","吹风","火焰","香味","待定","待定","待定","待定","待定","待定","待定","待定" };

        public EffDto(int i)
        {
            Index = i+1;
            this.name = effname[i];
        }

        public string name { get; set; }

        public int Index { get; set; }

        bool _Val;
        /// <summary>
        /// 特效开启
        /// </summary>
        public bool Val
        {
            get
            {
                return _Val;
            }
            set
            {
                if (_Val != value)
                {
                    _Val = value;
                    ValChanged?.Invoke(this, Index);
                }
            }
        }
    }

    public class LoopTestVM : VMBase
    {
        public LoopTestVM(ILocalEventBus bus, Host host, DBHelper db)
        {
            this.bus = bus;
            this.host = host;
            this.db = db;

            b_Effs = new List<EffDto>();

            // Any toggle change sends the on/off state of all 24 effects as a bool array in slot
            // order, not just the changed one.
            for (int i = 0; i < 24; i++)
            {

                var eff = new EffDto(i);
                eff.ValChanged += (s, e) =>
                {
                    C_ServoEffect c = new C_ServoEffect() { Type = EEffectType.电动板和特效板上的特效, Effects = b_Effs.Select(o => o.Val).ToArray() };
                    host.Send(new BaseEventArg<EAppCmd>(EAppCmd.Setspecialeffects, c));
                };
                b_Effs.Add(eff);
            }

            // Filled with six entries by LoopTestFSM.Init.
            this.b_Connects = new();
        }
        public List<EffDto> b_Effs { get; set; }

        private readonly ILocalEventBus bus;
        private readonly NORDALIO.Player.Services.Connects.Host host;
        private readonly NORDALIO.Player.Services.Database.DBHelper db;

        public string b_Msg { get; set; } = "";
        public ObservableCollection<LoopTestFSM.ConnectDto> b_Connects { get; set; }
        public int b_NG { get; set; }
        public int b_OK { get; set; }
        public string b_Percentage { get; set; } = "100";
        public double b_Progress { get; set; }
        public string b_State { get; set; }
        public int b_Total { get; set; }

        public System.Windows.Input.ICommand c_Down
        {
            get
            {
                // Sends height 0 for cylinder index 0; c_Up sends 1023 for the same cylinder.
                return new RelayCommand(() =>
                {
                    var dto = new C_Servo() { Index = 0, Height = 0 };
                    host.Send(new BaseEventArg<EAppCmd>(EAppCmd.Settinguptheelectriccylinderparameters, dto));

                });
            }
        }

        public System.Windows.Input.ICommand c_Reduction
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Deletes every PRDto row and reports OK or NG from DeleteAll's result.
                    db.Handler(s =>
                    {
                        var deleted = s.DeleteAll<DBHelper.PRDto>();
                        ShowMsg("删除播放记录 :" + (deleted ? "OK" : "NG"));
                    });
                });
            }
        }

        public System.Windows.Input.ICommand c_Start
        {
            get
            {
                return new RelayCommand(() =>
                {
                    bus.PublishAsync(new FSMEvent<LoopTestFSM.ETrigger>(LoopTestFSM.ETrigger.开始)).Wait();

                });
            }
        }

        public System.Windows.Input.ICommand c_Stop
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The trigger returns a running machine to 空闲. Stopplaying is then sent to the
                    // host directly, even when the machine was idle and ignored the trigger.
                    bus.PublishAsync(new FSMEvent<LoopTestFSM.ETrigger>(LoopTestFSM.ETrigger.停止)).Wait();
                    this.host.Send(new BaseEventArg<EAppCmd>(EAppCmd.Stopplaying));
                });
            }
        }



        public void ShowMsg(string v)
        {
            // Clears the log once it exceeds 65535 characters so it cannot grow without bound;
            // every message ends with a newline.
            if (b_Msg.Length > ushort.MaxValue)
            {
                b_Msg = "";
            }
            b_Msg += v;
            b_Msg += Environment.NewLine;
            VMBaseHelper.RS(this, o => o.b_Msg);
        }

        public System.Windows.Input.ICommand c_Up
        {
            get
            {
                return new RelayCommand(() =>
                {
                    var dto = new C_Servo() { Index = 0, Height = 1023 };
                    host.Send(new BaseEventArg<EAppCmd>(EAppCmd.Settinguptheelectriccylinderparameters, dto));
                });
            }
        }

    }
}
