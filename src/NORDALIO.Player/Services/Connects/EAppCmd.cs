namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 主机与从机之间的命令 (数值为本项目所定, 从机须用相同的值)
	/// </summary>
	public enum EAppCmd
	{
		/// <summary>从机 → 主机 (UDP): 寻找主机, NetConnectionArg</summary>
		Hostsearch = 1,
		/// <summary>主机 → 从机 (UDP): 可以连接, NetConnectionArg</summary>
		Theconnection = 2,
		/// <summary>主机内部: 从机连接状态变化, bool</summary>
		Connectionstatus = 3,
		/// <summary>主机 → 从机: 急停, bool</summary>
		Stopsignal = 4,
		/// <summary>主机 → 从机: 准备播放影片, PlayInfo2</summary>
		Playafilm = 5,
		/// <summary>主机 → 从机: 同步开始播放, PlayInfo</summary>
		Synchronousplayback = 6,
		/// <summary>主机 → 从机: 停止播放</summary>
		Stopplaying = 7,
		/// <summary>主机 → 从机: 特效, C_ServoEffect</summary>
		Setspecialeffects = 8,
		/// <summary>主机 → 从机: 电缸参数, C_Servo</summary>
		Settinguptheelectriccylinderparameters = 9,
		/// <summary>从机 → 主机: 准备好, 影片编号</summary>
		Readytoplayfromthemachine = 10,
		/// <summary>从机 → 主机: 播放进度, C_ProgressMSG_Timespan</summary>
		Broadcastpace = 11,
		/// <summary>从机 → 主机: 播放结束, C_StopArg</summary>
		Endoftheplay = 12,
		/// <summary>从机 → 主机: 播放出错, C_PlayErroMSG</summary>
		Playbackerror = 13,
	}
}
