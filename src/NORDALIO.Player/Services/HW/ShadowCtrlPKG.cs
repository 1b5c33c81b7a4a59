/*
 * Cuts frames out of a queue of received bytes. A frame is 0xAA 0xAA, then a two-byte length with
 * the high byte first, valid from 1 to 49, then that many bytes ending in 0xEE 0xEE.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using NORDALIO.General.Domain;

namespace NORDALIO.Player.Services.HW
{
    public class ShadowCtrlPKG : HardWareDataCacheBase
    {

        protected override bool UnPkg(ConcurrentQueue<byte> bufs, out byte[] buf)
        {
            // Peeks without dequeuing. When a valid header is present but fewer than n bytes
            // follow it, the method returns false and leaves the queue intact until more data
            // arrives. For example, AA AA 00 06 followed by 3 bytes waits, while 6 following bytes
            // ending EE EE yield a 10-byte frame.
            var head = bufs.ToArray(); if (head.Length > 8 && head[0] == 0xaa && head[1] == 0xaa && (short)(head[2] << 8 | head[3]) is > 0 and < 50 and var n && head.Length - 4 < n) { buf = null; return false; }//帧尾未到, 等待
            // A first byte that is not 0xAA is dequeued and dropped, which moves the queue toward
            // the next header. Header or length bytes that fail later checks are dropped the same
            // way, and check returns true for every frame.
            if(bufs.Count > 8 && bufs.TryDequeue(out byte header0) && header0 == 0xaa && bufs.TryDequeue(out byte header1) && header1 == 0xaa)
            {
                byte[] pkgSizeArry = new byte[2];
                byte lenHi, lenLo;
                if (bufs.TryDequeue(out lenHi) && bufs.TryDequeue(out lenLo))
                {
                    pkgSizeArry[0] = lenLo;
                    pkgSizeArry[1] = lenHi;
                    var size = BitConverter.ToInt16(pkgSizeArry);
                    if(size >0 && size < 50) 
                    {
                        if (bufs.Count >= size)
                        {
                            List<byte> bs = new List<byte>() { header0, header1, lenHi, lenLo };
                            for (int i = 0; i < size; i++)
                            {
                                if (!bufs.TryDequeue(out byte b))
                                {
                                    buf = null;
                                    return false;
                                }
                                bs.Add( b );
                            }
                            if(bs[bs.Count-1]==0xee && bs[bs.Count - 2] == 0xee&&check(bs))
                            {
                                buf = bs.ToArray();
                                return true;
                            }
                        }
                    }
                }
            }

            buf = null;
            return false;
        }
        private bool check(List<byte> ls)
        {
            return true;
        }
    }
}
