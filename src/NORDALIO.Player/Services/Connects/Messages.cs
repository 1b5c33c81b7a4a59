namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 播放进度 (从机 Broadcastpace)
	/// </summary>
	public class C_ProgressMSG_Timespan
	{
		/// <summary>总时长</summary>
		public TimeSpan time { get; set; }
		/// <summary>已播放</summary>
		public TimeSpan now { get; set; }

		/// <summary>百分比 0-100</summary>
		public double GetPercentage()
		{
			return time.TotalSeconds <= 0 ? 0 : Math.Min(100, now.TotalSeconds * 100 / time.TotalSeconds);
		}

		public string GetTimeStrV3()
		{
			return $"{now:mm\\:ss} / {time:mm\\:ss}";
		}
	}

	/// <summary>
	/// 播放结束 (从机 Endoftheplay)
	/// </summary>
	public class C_StopArg
	{
	}

	/// <summary>
	/// 播放出错 (从机 Playbackerror)
	/// </summary>
	public class C_PlayErroMSG
	{
		public string GameId { get; set; }
		public int ErroType { get; set; }
		public string Msg { get; set; }
	}

	/// <summary>
	/// 电缸参数
	/// </summary>
	public class C_Servo
	{
		public int Index { get; set; }
		public int Height { get; set; }
	}

	public enum EEffectType
	{
		电动板和特效板上的特效,
	}

	/// <summary>
	/// 特效开关
	/// </summary>
	public class C_ServoEffect
	{
		public EEffectType Type { get; set; }
		public bool[] Effects { get; set; }
	}
}
