namespace NORDALIO.Player.Services
{
	/// <summary>
	/// 主状态机 (StateService) 的触发
	/// </summary>
	public enum EMainTrigger
	{
		Init,
		Dai,
		Skip,
		CurrentPlay,
		ImmediatedReady,
		ReadySession,
		ChangeSelected,
		ReadyGO,
		ReadyTimeout,
		PlayTimeout,
		ReadyPlay,
		ReadEMC,
		ShowWelcome,
		NeedFree,
		PayFail,
	}
}
