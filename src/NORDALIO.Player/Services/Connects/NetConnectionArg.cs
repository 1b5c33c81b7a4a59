namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 寻找主机 / 可以连接 (UDP) 的内容
	/// </summary>
	public class NetConnectionArg
	{
		/// <summary>从机名 (M16n)</summary>
		public string name { get; set; }
		/// <summary>主机 TCP 地址, 为空时用 UDP 来源地址</summary>
		public string ip { get; set; }
		/// <summary>从机: 接收 UDP 回复的端口; 主机: TCP 端口</summary>
		public int port { get; set; }
		public bool link { get; set; }
		public bool IsConnected { get; set; }
	}
}
