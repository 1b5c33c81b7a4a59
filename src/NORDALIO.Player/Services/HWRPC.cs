/*
 * Bridges a serial hardware link to application events. The constructor builds a PortProcessor
 * from HWConfig's port name and baud setting, and Init must then be called once to wire everything
 * together. After Init, raw data from hw goes into pkg.HandleData, packages that pkg raises reach
 * Pkg_PackageRecive, and that method dispatches on byte 4 to coin, button or knob handling. Button
 * events are forwarded from ButtonController4, knob steps are batched by KnodHanlder and re-raised
 * as CtrlLeft/CtrlRight, and coin packets become Coin events.
 */
using Microsoft.Extensions.Options;

using Stateless;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using NORDALIO.Player.Services.HW;
using NORDALIO.Player.Services.HW.MDB;
using NORDALIO.Player.Services.Options;

namespace NORDALIO.Player.Services
{
    public class HWRPC
    {
        private ButtonController4 h_Btn = new ButtonController4();
        private KnodHanlder h_Knod = new KnodHanlder();
        private readonly IHardWareWriter hw;
        private readonly IMDBHandler mdb;
        private readonly IOptionsMonitor<HWConfig> op;
        private readonly ShadowCtrlPKG pkg;

        public HWRPC(ShadowCtrlPKG pkg, IOptionsMonitor<HWConfig> op, IMDBHandler mdb)
        {
            this.pkg = pkg;
            this.op = op;
            this.mdb = mdb;
            var opValue = this.op.CurrentValue;

            Console.WriteLine("HW Init {0} {1}", opValue.com_name, opValue.com_baund);

            this.hw = new PortProcessor { Name = opValue.com_name, Baund = opValue.com_baund };

            // Read once here, so later config changes do not update it; callers can still set the
            // public field directly.
            EMCReverse = opValue.emc_reverse;
        }

        /// <summary>
        /// The knob batching loop starts before any knob packet can be routed, and the press
        /// timings are taken from config at this moment. pkg.PackageRecive is subscribed before
        /// hw.Recive is forwarded to pkg, so the first data routed to pkg already has a listener.
        /// </summary>
        internal void Init()
        {
            h_Btn.Btn_DoublePreesed += (s, e) => Btn_DoublePreesed?.Invoke(s, e);
            h_Btn.Btn_Preesed += (s, e) => Btn_Preesed?.Invoke(s, e);
            h_Btn.Btn_LongPreesed += (s, e) => Btn_LongPreesed?.Invoke(s, e);
            // Knob events are re-raised with this object as sender, while button events keep the
            // controller's sender.
            h_Knod.CtrlLeft += (s, e) => CtrlLeft?.Invoke(this, e);
            h_Knod.CtrlRight += (s, e) => CtrlRight?.Invoke(this, e);
            h_Knod.StartRunBtn();
            h_Btn.SetLongTime(op.CurrentValue.KnobLongPressedInterval);
            h_Btn.SetDoubleTime(op.CurrentValue.KnobDoublePressedInterval);

            hw.InitComponent();

            pkg.Start();
            pkg.PackageRecive += this.Pkg_PackageRecive;
            hw.Recive += (s, e) => pkg.HandleData(s, e);
            mdb.Init();
        }

        public event EventHandler Btn_DoublePreesed;

        public event EventHandler Btn_LongPreesed;

        public event EventHandler Btn_Preesed;

        public event EventHandler<int> Coin;

        public event EventHandler<int> CtrlLeft;

        public event EventHandler<int> CtrlRight;

        public event EventHandler<bool> EMCRecived;

        /// <summary>
        /// Last button byte seen, kept only so the log line prints when it changes; it starts at 0.
        /// </summary>
        private byte lastSignal;

        public bool EMCReverse;

        public enum BtnState
        {
             Idel,
             Pressed,
             IdelWait,
        }

        public enum BtnTrigger
        {
            Up,
            Down
        }

        private int coins;
        private bool lastConfirm;
        private StateMachine<BtnState, BtnTrigger> btnFsm;
        /// <summary>
        /// Id of the last coin packet acted on. Because it starts at 255, a first packet with id
        /// 255 is treated as a repeat and ignored.
        /// </summary>
        private byte orID = 255;

        private byte rID;

        /// <summary>
        /// Acts only when the packet id at byte 5 differs from the previous one, so a resent packet
        /// with the same id is counted once. Bytes 6–7 and 8–9 are reversed before BitConverter,
        /// which on a little-endian host reads them big-endian: bytes 00 05 and 00 02 give 5 + 2 =
        /// 7 in Coin. The handled packet is then passed with hw to HardWareWriterHelper.Write.
        /// </summary>
        private void DoCoin(byte[] ls)
        {
            this.rID = ls[5]; int oldcoins = 0;
            if (this.orID != rID)
            {
                var CoinA = BitConverter.ToInt16(ls.Skip(6).Take(2).Reverse().ToArray(), 0);
                oldcoins = BitConverter.ToInt16(ls.Skip(8).Take(2).Reverse().ToArray(), 0);
                this.orID = rID;

                this.Coin?.Invoke(this, CoinA + oldcoins);
                HardWareWriterHelper.Write(hw, ls);
            }
        }

        private void Pkg_PackageRecive(object sender, byte[] ls)
        {
            if (ls[4] == 45)
            {
                this.DoCoin(ls);
                return;
            }

            if (ls[4] == 'N')// Button
            {
                // Bit i of a BitArray built from a byte is the bit worth 2^i, so res[0] is the
                // lowest bit and res[5] the bit worth 32; byte 33 sets both to true.
                var nbyte = ls[6];

                BitArray bitArray = new BitArray(new[] { nbyte });

                var res = new bool[8];
                bitArray.CopyTo(res, 0);

                h_Btn.OnButtonStateChanged(res[5]);
                var emc = res[0];
                // Raised for every button packet, changed or not, with the value inverted when
                // EMCReverse is set.
                EMCRecived?.Invoke(this, EMCReverse ? !emc : emc);

                if (nbyte != lastSignal)
                {
                    lastSignal = nbyte;
                    Console.WriteLine("Btn Changed - {0} {1}", nbyte, string.Join("", res.Select(o => $"[{(o ? 1 : 0)}]")));
                }
                return;
            }

            if (ls[4] == 'o')// Knob
            {
                var dir = ls[5];

                // Integer division by the sensitivity, which is read on every packet: 7 raw steps
                // at sensitivity 3 become 2, and fewer raw steps than the sensitivity become 0.
                int steps = ls[6];
                steps = steps / (int)op.CurrentValue.KnobSensitivity;

                // Only direction value 1 counts as right; every other value goes left.
                if (dir != 1)
                {
                    h_Knod.OnLeftStepChanged(steps);
                    return;
                }

                h_Knod.OnRightStepChanged(steps);
            }
        }
    }
}
