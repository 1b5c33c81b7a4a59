namespace NORDALIO.Player.Services.Connects
{
	/// <summary>
	/// 急停信号
	/// </summary>
	public class EMCSignal
	{
		public EMCSignal(bool stop)
		{
			Stop = stop;
		}

		public bool Stop { get; }
	}
}
