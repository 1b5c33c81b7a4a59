/*
 * Models an action file as per-key lists of position points and on/off output events, both timed
 * in milliseconds, and provides extension methods that build, time-shift, measure and sample such
 * files. DownLoadStopAction builds a fixed file and sends it to every model through
 * IServoController, and PlayStopAction later checks, queries and starts it under the same name.
 * SetRelay shifts all times and pads the start, GetMaxTime reports the length rounded up to whole
 * seconds, and CalculationValue samples a point list at a given moment using the comparison
 * operators on ActionPointItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServoAdpater
{
    public class ActionFileItem
    {
        /// <summary>
        /// SortedDictionary keeps keys in ascending order; the helpers below skip a null list
        /// rather than failing on it.
        /// </summary>
        public SortedDictionary<int, List<ActionPointItem>> Actions { get; set; }
        public SortedDictionary<int, List<ActionIOItem>> Effects { get; set; }
    }

    public class ActionIOItem
    {
        public int Time { get; set; }
        public int Index { get; set; }
        public bool Value { get; set; }
    }

    public class ActionPointItem
    {
        public int Time { get; set; }
        public double Value { get; set; }

        public ActionPointItem() { }
        public ActionPointItem(TimeSpan time)
        {
            this.SetTime(time);
        }

        /// <summary>
        /// These operators compare Time in whole milliseconds with TimeSpan.TotalMilliseconds,
        /// which can carry a fraction, so a point at 1000 is less than 1000.4 ms.
        /// </summary>
        public static bool operator >(ActionPointItem left, TimeSpan right)
        {
            return left.Time > right.TotalMilliseconds;
        }
        public static bool operator <(ActionPointItem left, TimeSpan right)
        {
            return left.Time < right.TotalMilliseconds;
        }
        public static bool operator >(TimeSpan left, ActionPointItem right)
        {
            return right.Time < left.TotalMilliseconds;
        }
        public static bool operator <(TimeSpan left, ActionPointItem right)
        {
            return right.Time > left.TotalMilliseconds;
        }
        /// <summary>
        /// Gives how far the moment lies past the point; CalculationValue uses it as the
        /// interpolation offset.
        /// </summary>
        public static TimeSpan operator -(TimeSpan left, ActionPointItem right)
        {
            return left - TimeSpan.FromMilliseconds(right.Time);
        }
    }

    public static class ActionFileItemHelper
    {
        /// <summary>
        /// These names are public static fields, so any caller can change the names that
        /// PlayStopAction and DownLoadStopAction use.
        /// </summary>
        public static string M_TestActionName = "test_action";
        public static string M_StopActionName = "stop_action";

        public static void PlayStopAction(this IServoController servo)
        {
            servo.CheckFile(M_StopActionName);

            servo.GetFileTime(M_StopActionName);

            servo.StartAction(M_StopActionName);
        }

        public static void DownLoadStopAction(this IServoController servo)
        {
            SortedDictionary<int, List<ActionPointItem>> actions = new SortedDictionary<int, List<ActionPointItem>>();
            SortedDictionary<int, List<ActionIOItem>> effects = new SortedDictionary<int, List<ActionIOItem>>();
            // Builds six keys, 1 through 6, each held at -100 from 0 to 1000 ms, with outputs 0 to
            // 4 set false at time 0.
            for (int i = 0; i < 6; i++)
            {
                actions[i + 1] = new List<ActionPointItem>
                {
                    new ActionPointItem { Time = 0, Value = -100 },
                    new ActionPointItem { Time = 1000, Value = -100 }
                };
                effects[i + 1] = new List<ActionIOItem>();
                for (int j = 0; j < 5; j++)
                {
                    effects[i + 1].Add(new ActionIOItem { Index = j, Time = 0, Value = false });
                }
            }
            ActionFileItem stopActionFile = new ActionFileItem
            {
                Actions = actions,
                Effects = effects
            };
            servo.SendFileToAllModel(M_StopActionName, stopActionFile);
        }

        public static int GetMaxTime(this ActionFileItem f)
        {
            int max;
            if (f == null)
                max = 0;
            else if (f.Actions == null)
                max = 0;
            else
            {
                max = 0;
                foreach (List<ActionPointItem> tones in f.Actions.Values)
                {
                    if (tones == null) continue;
                    if (!tones.Any()) continue;
                    int tMax = tones.Max(o => o.Time);
                    max = Math.Max(tMax, max);
                }

                // Rounds up to the next whole second: a latest point at 2300 ms leaves 300 and
                // gives 3000, while exactly 2000 stays 2000. A null file or null Actions gives 0.
                int relay = max % 1000;
                if (relay > 0) max = max - relay + 1000;
            }

            return max;
        }

        public static void SetActionRelay(this ActionFileItem f, int relayTime)
        {
            if (relayTime == 0) return;
            if (f == null) return;
            if (f.Actions == null) return;

            foreach (var action in f.Actions)
            {
                if (action.Value == null) continue;
                // A negative relayTime moves points earlier, and the next line drops any pushed
                // before 0.
                action.Value.ForEach(o =>
                {
                    o.Time += relayTime;
                });
                action.Value.RemoveAll(o => o.Time < 0);
                if (!action.Value.Any()) continue;
                int min = action.Value.Min(o => o.Time);
                // Pads the gap before the earliest remaining point with -100 points every 1000 ms
                // at the front: with relayTime 2500, points at 0 and 1000 become 2500 and 3500,
                // and points at 0, 1000 and 2000 are inserted at indices 0, 1 and 2.
                for (int i = 0; i < min; i += 1000)
                {
                    action.Value.Insert(i / 1000, new ActionPointItem { Time = i, Value = -100 });
                }
            }
        }

        public static void SetEffectRelay(this ActionFileItem f, int relayTime)
        {
            if (relayTime == 0) return;
            if (f == null) return;
            if (f.Effects == null) return;

            foreach (int key in f.Effects.Keys)
            {
                if (f.Effects[key] == null) continue;
                if (!f.Effects[key].Any()) continue;
                f.Effects[key].ForEach(o => o.Time += relayTime);
                f.Effects[key].RemoveAll(o => o.Time < 0);
                // Only output indices 0 to 59 are checked; each one still present but lacking an
                // event at time 0 gets a false event at 0 appended to the end, so it starts off
                // after the shift.
                for (int i = 0; i < 60; i++)
                {
                    if (!f.Effects[key].Any(o => o.Index == i)) continue;
                    if (f.Effects[key].Any(o => o.Index == i && o.Time == 0)) continue;
                    f.Effects[key].Add(new ActionIOItem { Index = i, Time = 0, Value = false });
                }
            }
        }

        public static void SetRelay(this ActionFileItem f, int relayTime)
        {
            f.SetActionRelay(relayTime);
            f.SetEffectRelay(relayTime);
        }

        public static bool IsTheSameTime(this ActionPointItem t, TimeSpan time)
        {
            return t.Time == time.TotalMilliseconds;
        }

        public static TimeSpan ToTimeSpan(this ActionPointItem t)
        {
            return TimeSpan.FromMilliseconds(t.Time);
        }

        public static void SetTime(this ActionPointItem t, TimeSpan time)
        {
            // The cast truncates fractional milliseconds.
            t.Time = (int)time.TotalMilliseconds;
        }

        public static double CalculationValue(this List<ActionPointItem> list, TimeSpan currentTime)
        {
            double value = 0;
            // Interpolates linearly between the pair whose times strictly surround currentTime:
            // points (0, -100) and (1000, 0) at 250 ms give 100/1000*250 - 100 = -75. Times
            // outside every pair, or exactly on a point, fall through to the last point's Value;
            // an empty list throws from Last().
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (list[i] < currentTime && list[i + 1] > currentTime)
                {
                    value = (list[i + 1].Value - list[i].Value) / (list[i + 1].Time - list[i].Time)
                        * (currentTime - list[i]).TotalMilliseconds + list[i].Value;
                    return value;
                }
            }
            return list.Last().Value;
        }
    }
}
