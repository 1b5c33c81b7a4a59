using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;

public class StereoPlayer
{
	// Methods
	public void FInit()
	{
		this.BPlayer = RuntimeHelpers.GetObjectValue(Interaction.CreateObject("StereoPlayer.Automation", ""));
	}

	public void FOpen(string file)
	{
		object objectValue = null;
		object[] args = new object[] {objectValue};
		bool[] array = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "GetReady", args, null, null, array, true);
		if (array[0])
		{
			objectValue = RuntimeHelpers.GetObjectValue(args[0]);
		}
		while (Conversions.ToBoolean(Operators.NotObject(objectValue)))
		{
			args = new object[] {objectValue};
			array = new bool[] {true};
			NewLateBinding.LateCall(this.BPlayer, null, "GetReady", args, null, null, array, true);
			if (array[0])
			{
				objectValue = RuntimeHelpers.GetObjectValue(args[0]);
			}
		}
		NewLateBinding.LateCall(this.BPlayer, null, "CloseVideo", new object[0], null, null, null, true);
		args = new object[] {file};
		array = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "OpenFile", args, null, null, array, true);
		if (array[0])
		{
			file = Conversions.ToString(RuntimeHelpers.GetObjectValue(Conversions.ChangeType(RuntimeHelpers.GetObjectValue(args[0]), typeof(string))));
		}
	}

	public double FGetPosition()
	{
		object objectValue = null;
		object[] args = new object[] {objectValue};
		bool[] array = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "GetPosition", args, null, null, array, true);
		if (array[0])
		{
			objectValue = RuntimeHelpers.GetObjectValue(args[0]);
		}
		return Conversions.ToDouble(objectValue);
	}

	public void FClose()
	{
		NewLateBinding.LateCall(this.BPlayer, null, "ClosePlayer", new object[0], null, null, null, true);
	}

	public void FSetViewMethod(comViewMethod type)
	{
		object[] args = new object[] {type.ToString()};
		NewLateBinding.LateCall(this.BPlayer, null, "SetViewingMethod", args, null, null, null, true);
	}

	public void FSetViewMethod()
	{
		object[] args = new object[] {"SideBySideLF"};
		NewLateBinding.LateCall(this.BPlayer, null, "SetViewingMethod", args, null, null, null, true);
	}

	public void FSetPosition(object Position)
	{
		object[] array = new object[] {Position};
		bool[] array2 = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "SetPosition", array, null, null, array2, true);
		if (array2[0])
		{
			Position = RuntimeHelpers.GetObjectValue(array[0]);
		}
	}

	public void LeaveFullscreenMode()
	{
		NewLateBinding.LateCall(this.BPlayer, null, "LeaveFullscreenMode", new object[0], null, null, null, true);
	}

	public void EnterFullscreenMode()
	{
		NewLateBinding.LateCall(this.BPlayer, null, "EnterFullscreenMode", null, null, null, null, true);
	}

	public void FSetPlaybackState(comStatType state)
	{
		object[] array = new object[] {state};
		bool[] array2 = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "SetPlaybackState", array, null, null, array2, true);
		if (array2[0])
		{
			state = (comStatType) Conversions.ChangeType(RuntimeHelpers.GetObjectValue(array[0]), typeof(comStatType));
		}
	}

	public void FCloseVideo()
	{
		NewLateBinding.LateCall(this.BPlayer, null, "CloseVideo", new object[0], null, null, null, true);
	}

	public StereoPlayer()
	{
		this.BIsOpened = false;
		if (Process.GetProcessesByName("StereoPlayer").Length == 0)
		{
			new Process
			{
				StartInfo = 
				{
					FileName = @"C:\Program Files\Stereoscopic Player\StereoPlayer.exe",
					WorkingDirectory = Path.GetDirectoryName(@"C:\Program Files\Stereoscopic Player\StereoPlayer.exe")
				}
			}.Start();
		}
	}

	// Fields
	public object BPlayer;
	public bool BIsOpened;

	// Types
	public enum comViewMethod
	{
		Source,
		MonoL,
		MonoR,
		SideBySideRF,
		SideBySideLF,
		OverUnderRT,
		OverUnderLT,
		InterlacedRT,
		InterlacedLT,
		InterlacedRF,
		InterlacedLF,
		AMD,
		NVIDIA
	}
	public enum comStatType
	{
		Play,
		Pause,
		_Stop,
		FastForward,
		FastBackward
	}
}
