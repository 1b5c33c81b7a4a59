/*
 * Extension helpers around IServoController that create a controller by reflection, delete actions
 * while ignoring failures, and block the caller until axes finish returning to origin. The first
 * two WaitOrigin overloads wait for Origined events with no time limit. The timed overloads
 * instead poll CheckOriginOver until every listed axis reports done or the timeout passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ServoAdpater
{
	public static class ServoHelper
	{
		public static IServoController CreatHCInstance(this IServoController s)
		{
			// Resolved by assembly-qualified name at run time; if the type cannot be found,
			// Type.GetType returns null and CreateInstance throws. The s argument is not read.
			string typeName = "AlvaLix.MotionController,AlvaLix";
			Type t = Type.GetType(typeName);
			return (IServoController)Activator.CreateInstance(t);
		}
		public static void NoExceptionDelete(this IServoController s, string gameID)
		{
			try
			{
				// Any exception is swallowed, so the caller cannot tell whether the deletion
				// happened.
				s.DeletedActionForAllIOT(gameID);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// 等待回原完成
		/// </summary>
		/// <param name="s"></param>
		/// <param name="speed"></param>
		/// <param name="ax"></param>
		public static void WaitOrigin(this IServoController s, double speed, params int[] ax)
		{
			if (ax == null || ax.Length == 0) return;

			List<int> axList = ax.ToList();
			// One unsignaled event per requested axis, at the same position as in axList.
			ManualResetEvent[] waits = axList.ConvertAll(o => new ManualResetEvent(false)).ToArray();
			OringinedEventHandle originHandle = (o) =>
			{
				if (!ax.Contains(o)) return;

				int index = axList.IndexOf(o);
				waits[index].Set();
			};

			// Subscribing before GoOrigin means an Origined raised during that call is still
			// caught; events for unlisted axes are ignored.
			s.Origined += originHandle;
			s.GoOrigin(speed, ax);

			//等待回原完成
			foreach (ManualResetEvent w in waits)
			{
				// Blocks until every listed axis has signaled, with no timeout; the handler is
				// removed only afterwards.
				w.WaitOne();
			}
			s.Origined -= originHandle;
			
		}
		/// <summary>
		/// 等待回原完成
		/// </summary>
		/// <param name="s"></param>
		/// <param name="modelName"></param>
		/// <param name="speed"></param>
		/// <param name="ax"></param>
		public static void WaitOrigin(this IServoController s, string modelName, double speed, params int[] ax)
		{
			if (ax == null || ax.Length == 0) return;

			List<int> axList = ax.ToList();
			ManualResetEvent[] waits = axList.ConvertAll(o => new ManualResetEvent(false)).ToArray();
			OringinedEventHandle originHandle = (o) =>
			{
				if (!ax.Contains(o)) return;

				int index = axList.IndexOf(o);
				waits[index].Set();
			};

			s.Origined += originHandle;
			s.GoOrigin(modelName, speed, ax);

			//等待回原完成
			foreach (ManualResetEvent w in waits)
			{
				w.WaitOne();
			}
			s.Origined -= originHandle;
			
		}

		public static void WaitOrigin(this IServoController s, string modelName, double speed, TimeSpan overTime, params int[] ax)
		{
			if (ax == null || ax.Length == 0) return;

			List<int> axList = ax.ToList();
			List<bool> axFinal = axList.ConvertAll(o => false);

			s.GoOrigin(modelName, speed, ax);
			// The timeout clock starts after GoOrigin returns, and the first second passes without
			// any check.
			DateTime time = DateTime.Now;
			Thread.Sleep(1000);
			//等待回原完成
			while (axFinal.Any(o => !o))
			{
				// Returns silently on timeout, the same way as on success.
				if (DateTime.Now - time > overTime) return;
				Thread.Sleep(100);
				foreach (var a in axList)
				{
					if (s.CheckOriginOver(modelName, a))
					{
						axFinal[axList.IndexOf(a)] = true;
					}
				}
			}
		}

		/// <summary>
		/// 轴之间无影响，属于多设备
		/// </summary>
		/// <param name="s"></param>
		/// <param name="modelName"></param>
		/// <param name="speed"></param>
		/// <param name="overTime"></param>
		/// <param name="ax"></param>
		public static void WaitOriginEx(this IServoController s, string modelName, double speed, TimeSpan overTime, params int[] ax)
		{
			if (ax == null || ax.Length == 0) return;

			List<int> axList = ax.ToList();
			List<bool> axFinal = axList.ConvertAll(o => false);

			// Homing is requested for the model without naming axes; only the axes passed in are
			// then polled.
			s.GoOrigin(modelName, speed);
			DateTime time = DateTime.Now;
			Thread.Sleep(1000);
			//等待回原完成
			while (axFinal.Any(o => !o))
			{
				if (DateTime.Now - time > overTime) return;
				Thread.Sleep(100);
				foreach (var a in axList)
				{
					if (s.CheckOriginOver(modelName, a))
					{
						axFinal[axList.IndexOf(a)] = true;
					}
				}
			}
		}
	}
}
