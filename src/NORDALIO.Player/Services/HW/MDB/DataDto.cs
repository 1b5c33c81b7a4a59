/*
 * Holds one fixed byte frame per EMDBCMD command and builds the payment frame with a price.
 * GetPrice writes the price into the stored 发起付款 array itself, so Buf returns that same array with
 * the last price in it.
 */
using System.Collections.Generic;

namespace NORDALIO.Player.Services.HW.MDB
{
    public class DataDto
    {
        public enum EMDBCMD
        {
            重启,
            初始化,
            设置最高最低价,
            使能刷卡,
            发起付款,
            商品制作成功,
            交易完成,
            禁止刷卡,
            退回扣款,
            取消商品,
        }
        private readonly Dictionary<EMDBCMD, byte[]> mBufs = new Dictionary<EMDBCMD, byte[]>();

        public DataDto()
        {
            mBufs[EMDBCMD.初始化] = new byte[] { 0x11, 0x00, 0x01, 0x00, 0x00, 0x00 };
            mBufs[EMDBCMD.设置最高最低价] = new byte[] { 0x11, 0x01, 0xFF, 0xFF, 0x00, 0x01 };
            mBufs[EMDBCMD.使能刷卡] = new byte[] { 0x14, 0x01 };
            mBufs[EMDBCMD.禁止刷卡] = new byte[] { 0x14, 0x00 };
            mBufs[EMDBCMD.重启] = new byte[] { 0x10 };
            mBufs[EMDBCMD.发起付款] = new byte[] { 0x13, 0x00, 0x00, 0x02, 0x00, 0x01 };
            mBufs[EMDBCMD.取消商品] = new byte[] { 0x13, 0x01 };
            mBufs[EMDBCMD.商品制作成功] = new byte[] { 0x13, 0x02, 0x00, 0x01 };
            mBufs[EMDBCMD.退回扣款] = new byte[] { 0x13, 0x03 };
            mBufs[EMDBCMD.交易完成] = new byte[] { 0x13, 0x04 };
        }

        public Dictionary<EMDBCMD, byte[]> Buf => mBufs;


        //计算0x13 发起金额的值
        public byte[] GetPrice(decimal money, out byte[] bs)
        {
            var buf = mBufs[EMDBCMD.发起付款];
            // The amount is taken in cents: 12.34 gives 1234 (0x04D2). On a little-endian machine
            // mmb[1] is 0x04 and mmb[0] is 0xD2, so the frame carries 0x04 then 0xD2, high byte
            // first. Fractions of a cent are truncated, and only the low two bytes are kept.
            byte[] mmb = System.BitConverter.GetBytes((int)(money * 100));
            buf[2] = mmb[1];
            buf[3] = mmb[0];
            bs = new byte[] { buf[2], buf[3] };
            return buf;
        }



    }
}
