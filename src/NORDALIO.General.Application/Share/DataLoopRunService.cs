// Items added are handed, in order, to one action on one background thread (RPC_UDP dispatches its datagrams through it).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace NORDALIO.General.Share
{
    public class DataLoopRunService<T>
    {
        private readonly Action<T> action;
        private readonly ConcurrentQueue<T> queue = new ConcurrentQueue<T>();
        private readonly AutoResetEvent signal = new AutoResetEvent(false);

        public DataLoopRunService(Action<T> action) => this.action = action;

        public void Init()
        {
            new Thread(() =>
            {
                while (true)
                {
                    signal.WaitOne();
                    while (queue.TryDequeue(out var item))
                    {
                        try { action(item); }
                        catch (Exception ex) { Console.WriteLine(ex); }
                    }
                }
            }) { IsBackground = true }.Start();
        }

        // run: wake the loop now (otherwise the item waits for the next Add that does).
        public void Add(T item, bool run)
        {
            queue.Enqueue(item);
            if (run) signal.Set();
        }
    }
}
