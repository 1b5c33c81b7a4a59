namespace NORDALIO.Player.Services.Options
{
	/// <summary>
	/// 从机网络 (app.json nordalio2:net); 不设时用 Host.Config 的默认值 (0.0.0.0, 组播 239.1.1.1:11001)
	/// </summary>
	public class NetConfig
	{
		/// <summary>本机地址: TCP 监听, UDP 发送, 加入组播的网卡, 告诉从机的 TCP 地址</summary>
		public string LocalIP { get; set; }
		/// <summary>组播组 "地址:端口"</summary>
		public string Multicast { get; set; }
	}
}
