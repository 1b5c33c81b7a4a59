/*
 * Process-wide static state for the play and payment flow: the selected game, the item being paid
 * for, and the running coin and money balance. All of it is shared by any code that reads these
 * properties.
 */
using System.Collections.Generic;

using NORDALIO.RPC;

namespace NORDALIO.Player._U3D
{

    public static class AppStates
    {
        public static string ServerVer { get; set; }

        public static object U3dConnect { get; set; }

        public static SelectInfo CurrentPlay { get; set; } = new SelectInfo();

        /// <summary>
        /// 在付款界面中当前临时付款的东西
        /// </summary>
        public static SelectInfo CurrentSelected { get; } = new SelectInfo();

        public static PayInfo Pay { get; } = new PayInfo();


        public static NETDATA_PaySelectedInfo U3D_PayInfo { get; } = new NETDATA_PaySelectedInfo();


    }

    public class PayInfo
    {
        public int CurrentCoin { get; set; }

        public decimal CurrentMoney { get; private set; }

        public string QRUrl { get; internal set; }

        /// <summary>
        /// CurrentMoney changes only through Income and Pay; for example, Income(10) followed by
        /// Pay(6) leaves 4.
        /// </summary>
        internal void Income(decimal money)
        {
            CurrentMoney = CurrentMoney + money;
        }

        internal void Pay(decimal totalPrice)
        {
            CurrentMoney = CurrentMoney - totalPrice;
        }
    }

    public class SelectInfo
    {
        public string GameCode { get; set; }

        public string GameName { get; set; }

        public NormalModels.EPayType PayType { get; set; }

        public int Players { get; set; }

        public List<bool> Selectes { get; set; }

        public decimal TotalPrice { get; set; }

        public decimal UnitPrice { get; set; }
    }

}
