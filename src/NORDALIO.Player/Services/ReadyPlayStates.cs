/*
 * Tracks which seats must play and which have confirmed they are ready, to decide when a round can
 * start; FSMEvent pairs a trigger value with an optional argument.
 */
using Microsoft.Extensions.Logging;

using Stateless;

using System.Collections.Generic;
using System.Linq;

namespace NORDALIO.Player.Services
{
    public class FSMEvent<T>
    {
        public FSMEvent(T Trigger, object arg = null)
        {
            this.Trigger = Trigger;
            Arg = arg;
        }

        public T Trigger { get; }
        public object Arg { get; }
    }

   
    public partial class ReadyPlayStates
    {
        public List<int> CurrentPlayPeople { get; } = new List<int>();
        private List<int> CurrentReadyPeople { get; } = new List<int>();

        public ReadyPlayStates(ILogger<ReadyPlayStates> log)
        {
            this.log = log;
        }

        public string Game { get; private set; }

        /// <summary>
        /// Players are the indices of true entries, so [true, false, true] gives 0 and 2. The ready
        /// list is cleared too, so confirmations from an earlier game do not carry over.
        /// </summary>
        public void Init(List<bool> selecteds, string gameCode)
        {
            this.Game = gameCode;

            this.CurrentPlayPeople.Clear();
            this.CurrentReadyPeople.Clear();
            for (int i = 0; i < selecteds.Count; i++)
            {
                if (selecteds[i])
                {
                    CurrentPlayPeople.Add(i);
                }
            }
        }

        /// <summary>
        /// Static, so all instances share one lock.
        /// </summary>
        private static object lock_flag = new object();

        public void Ready(int index)
        {
            lock (lock_flag)
            {
                this.log.LogInformation($"Ready {index} [{string.Join(",", CurrentReadyPeople)}]");
                // A repeated Ready for the same index is stored once.
                if (!CurrentReadyPeople.Any(o => o == index))
                {
                    CurrentReadyPeople.Add(index);
                }
            }
        }

        public bool CanPlay()
        {
            lock (lock_flag)
            {
                this.log.LogInformation($"Ready [{string.Join(",", CurrentPlayPeople)}] [{string.Join(",", CurrentReadyPeople)}]");
                // True when every player index appears in the ready list. Extra ready indices are
                // ignored, and with no players All returns true.
                return this.CurrentPlayPeople.All(o => this.CurrentReadyPeople.Any(t => t == o));
            }
        }

        private readonly ILogger<ReadyPlayStates> log;
    }
}
