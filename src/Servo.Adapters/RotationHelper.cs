/*
 * Drives one rotary servo through MoveBaseMent by converting degrees to counts, with Limit counts
 * per full turn, and speed percentages from 1 to 100 to a share of MaxSpeed. All state is static
 * and shared by every caller, so Rotation_SetLimit and Rotation_SetIOTInfo must run first.
 * LastPosition keeps the last commanded target, not a position read back from the device.
 */
using System;
using System.Linq;

namespace ServoAdpater
{
    public static class RotationHelper
    {
        private static int Limit { get; set; }
        public static string ModelName { get; private set; }

        public static int ServoIndex { get; set; } = 1;
        public static int LastPosition { get; set; }
        private static int MaxSpeed { get; set; } = 800;

        public static void Rotation_SetLimit(int limit)
        {
            RotationHelper.Limit = limit;
        }

        public static void Rotation_SetIOTInfo(string modelName, int maxSpeed = 800, int servo = 1)
        {
            RotationHelper.ModelName = modelName;
            RotationHelper.ServoIndex = servo;
            RotationHelper.MaxSpeed = maxSpeed;
        }

        /// <summary>
        /// 旋转一定角度（避免每次计算）
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <param name="speed"></param>
        public static void Rotation_GoAxis(this IServoController s, double value, double speed)
        {
            speed = Math.Max(1, Math.Min(100, speed));
            // With Limit 10000, 90 degrees gives 2500 counts and speed 50 gives 400; the move is
            // sent as the new accumulated target.
            int len = (int)(value / 360 * Limit);
            int speed2 = (int)(speed / 100 * MaxSpeed);

            LastPosition = LastPosition + len;

            s.MoveBaseMent(ModelName, ServoIndex, LastPosition, speed2);
        }

        /// <summary>
        /// 旋转到绝对位置
        /// </summary>
        /// <param name="s"></param>
        /// <param name="value"></param>
        /// <param name="speed"></param>
        public static void Rotation_GoAxisAbs(this IServoController s, double value, double speed)
        {
            speed = Math.Max(1, Math.Min(100, speed));

            // The sign picks the turning direction and the magnitude, capped at 360, picks the
            // target angle; 0 counts as the negative direction.
            bool direction = value > 0;
            value = Math.Abs(value);

            value = Math.Max(0, Math.Min(360, value));// 旋转超过360等同于360
            int len = (int)(value / 360 * Limit);
            int speed2 = (int)(speed / 100 * MaxSpeed);

            // Splits LastPosition into the angle within the current turn and the start of that
            // turn: Limit 10000 and LastPosition 12500 give 2500 and 10000. A Limit of 0 throws
            // here.
            int posNow = LastPosition % Limit;
            int posInterval = LastPosition - posNow;

            if (posNow == len)
                return;

            int finalPos;
            // Picks the target in the requested direction: from 12500, -180 gives 5000
            // (backwards), +180 gives 15000, and +90 has already returned without moving.
            if (len > posNow)
            {
                if (direction)
                    finalPos = posInterval + len;
                else
                    finalPos = posInterval + len - Limit;
            }
            else
            {
                if (direction)
                    finalPos = posInterval + len + Limit;
                else
                    finalPos = posInterval + len;
            }
            LastPosition = finalPos;

            s.MoveBaseMent(ModelName, ServoIndex, LastPosition, speed2);
        }

        public static void Rotation_Stop(this IServoController s)
        {
            s.EmergencyStop(true, ModelName);
        }

        public static double Rotation_GetPosition(this IServoController s)
        {
            return s.GetPosition(ServoIndex, ModelName);
        }
    }
}
