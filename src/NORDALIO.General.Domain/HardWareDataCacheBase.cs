/*
 * Buffers raw bytes from a driver callback and splits them into packages on a background task.
 * HandleData queues the bytes and signals the event. The task started by Start wakes and calls
 * UnPkg until the queue is empty or a call consumes nothing. It raises PackageRecive for each
 * package on its own thread.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace NORDALIO.General.Domain
{
    /// <summary>
    /// 用于处理一般单片机返回的串口/Socket的粘包数据
    /// </summary>
    public abstract class HardWareDataCacheBase
    {
        protected ConcurrentQueue<byte> bufs = new();
        protected AutoResetEvent reciveFlag = new (false);

        public virtual event EventHandler<byte[]> PackageRecive;//收到完整数据包

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="bufs"></param>
        /// <param name="buf"></param>
        /// <returns></returns>
        protected abstract bool UnPkg(ConcurrentQueue<byte> bufs, out byte[] buf);

        public virtual void HandleData(object sender, byte[] e)//在驱动回应线程中 收到数据/包 缓存
        {
            for (int i = 0; i < e.Length; i++)
            {
                bufs.Enqueue(e[i]);
            }
            reciveFlag.Set();
        }
        public void Start()
        {
            new Task(ReciveServer).Start();
        }
        private void ReciveServer()//在底层驱动线程中 处理收到的数据/包
        {
            while (true)
            {
                // AutoResetEvent merges several Sets into one wake-up; that is enough because the
                // inner loop drains everything queued.
                reciveFlag.WaitOne();//不接受都一直循环
                while (!bufs.IsEmpty)
                {
                    var count = bufs.Count;
                    // A false result that removed bytes still loops again; only an unchanged count
                    // stops it.
                    if (UnPkg(bufs, out var buf))
                    {
                        PackageRecive?.Invoke(this, buf);
                    }
                    else if (bufs.Count == count)
                    {
                        break;//半包: 等收到更多数据再解
                    }
                }
            }
        }
    }
}
