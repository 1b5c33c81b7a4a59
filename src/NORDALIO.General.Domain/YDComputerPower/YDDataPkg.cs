using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace NORDALIO.General.Domain.YDComputerPower
{
    /// <summary>
    /// 对0x77开头的协议进行解析
    /// </summary>
    public class YDDataPkg : HardWareDataCacheBase
    {
        protected override bool UnPkg(ConcurrentQueue<byte> bufs, out byte[] buf)
        {
            byte a;
            bufs.TryPeek(out a);
            if (a == 0x77)
            {
                if (bufs.Count >= 14)
                {
                    bufs.TryDequeue(out a);
                    bufs.TryDequeue(out var b);
                    if (b == 0x0D)
                    {
                        byte buf1;
                        bufs.TryDequeue(out buf1);
                        bufs.TryDequeue(out var b1);
                        if (b1 == 0x9D)
                        {
                            byte V1;
                            bufs.TryDequeue(out V1);
                            byte V2;
                            bufs.TryDequeue(out V2);
                            byte V3;
                            bufs.TryDequeue(out V3);
                            byte V4;
                            bufs.TryDequeue(out V4);
                            byte TT1;
                            bufs.TryDequeue(out TT1);
                            byte TT2;
                            bufs.TryDequeue(out TT2);
                            byte TT3;
                            bufs.TryDequeue(out TT3);
                            byte TT4;
                            bufs.TryDequeue(out TT4);
                            byte CHARGE;
                            bufs.TryDequeue(out CHARGE);
                            byte q;
                            bufs.TryDequeue(out q);
                            var tem = new[] {b, buf1, b1, V1, V2, V3, V4, TT1, TT2, TT3, TT4, CHARGE};
                            var sq = tem.Aggregate((a, b) => (byte)(a + b));
                            if (q == sq)
                            {
                                buf = new byte[14];
                                tem.CopyTo(buf, 1);
                                buf[0] = a;
                                buf[13] = q;
                                return true;
                            }
                        }
                    }
                }
            }
            else
            {
                byte t;
                bufs.TryDequeue(out t);
            }
            buf = null;
            return false;
        }
    }
}
