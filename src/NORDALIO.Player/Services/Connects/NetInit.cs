using Microsoft.Extensions.Logging;
using Volo.Abp.EventBus.Local;

namespace NORDALIO.Player.Services.Connects
{
	public class NetInit : NetInitBase<NetReciveServer>
	{
		public NetInit(Host host, NetReciveServer server) : base(host, server)
		{
		}
	}

	/// <summary>
	/// 从机消息 → 主状态机的触发 (FSMEvent&lt;EMainTrigger&gt;)
	/// </summary>
	public class NetReciveServer
	{
		private readonly ILocalEventBus bus;
		private readonly ILogger<NetReciveServer> log;
		private readonly IUI_Client_Net ui;

		public NetReciveServer(ILocalEventBus bus, ILogger<NetReciveServer> log, IUI_Client_Net ui)
		{
			this.bus = bus;
			this.log = log;
			this.ui = ui;
		}

		/// <summary>
		/// 从机连上/断开 (从机 M16n → 座位 n-1)
		/// </summary>
		public void Connectionstatus(bool connected, MachineName m)
		{
			ui.SetOnline(m.Num - 1, connected);
		}

		/// <summary>
		/// 接收到播放进度
		/// </summary>
		public void Broadcastpace(C_ProgressMSG_Timespan a)
		{
			bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.CurrentPlay, a)).Wait();
		}

		/// <summary>
		/// 接收到结束游戏
		/// </summary>
		public void Endoftheplay(C_StopArg tmp)
		{
			log.LogInformation("Signal receiving end game");
			bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.PlayTimeout)).Wait();
		}

		/// <summary>
		/// 接收到播放出错
		/// </summary>
		public void Playbackerror(C_PlayErroMSG dto, object OtherData)
		{
			log.LogError($"received[{OtherData}]Number machine[{dto.GameId}]Play[{dto.ErroType}]Error signal{dto.Msg}");
			bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.ReadyTimeout)).Wait();
		}

		/// <summary>
		/// 接收到准备信号 (从机 M16n → 座位 n-1)
		/// </summary>
		public void Readytoplayfromthemachine(string str, object OtherData, MachineName m)
		{
			log.LogInformation("Receive the preparation signal[{0}]", m);
			bus.PublishAsync(new FSMEvent<EMainTrigger>(EMainTrigger.ReadyGO, m.Num - 1)).Wait();
		}
	}
}
