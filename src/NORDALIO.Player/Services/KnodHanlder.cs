/*
 * Batches knob steps. Callers enqueue step counts per direction from any thread, and a background
 * loop started by StartRunBtn drains each queue every 100 ms and raises one CtrlLeft or CtrlRight
 * with the sum.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace NORDALIO.Player.Services
{
    public class KnodHanlder
    {
        /// <summary>
        /// The loop never ends, each call starts another one, and events are raised on the loop's
        /// thread. Steps 2, 1 and 3 queued left within one tick produce a single CtrlLeft of 6; a
        /// zero sum raises nothing.
        /// </summary>
        public void StartRunBtn()
        {
            new Task(() =>
            {
                while (true)
                {
                    Thread.Sleep(100);
                    var sum = 0;
                    while (!leftSteps.IsEmpty)
                    {
                        leftSteps.TryDequeue(out var step);
                        sum += step;
                    }
                    if (sum != 0)
                    {
                        this.CtrlLeft?.Invoke(this, sum);
                    }

                    var sum1 = 0;
                    while (!rightSteps.IsEmpty)
                    {
                        rightSteps.TryDequeue(out var step);
                        sum1 += step;
                    }
                    if (sum1 != 0)
                    {
                        this.CtrlRight?.Invoke(this, sum1);
                    }
                }
            }).Start();
        }

        private ConcurrentQueue<int> leftSteps = new ConcurrentQueue<int>();
        private ConcurrentQueue<int> rightSteps = new ConcurrentQueue<int>();

        internal void OnLeftStepChanged(int step)
        {
            leftSteps.Enqueue(step);
        }

        internal void OnRightStepChanged(int step)
        {
            rightSteps.Enqueue(step);
        }

        public event EventHandler<int> CtrlLeft;

        public event EventHandler<int> CtrlRight;
    }
}
