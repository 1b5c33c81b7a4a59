/*
 * Drives an external stereoscopic video player through COM automation, with every call made by
 * late binding on the object held in BPlayer. The constructor starts the player executable from a
 * fixed path when no process of that name is running. FInit then creates the automation object,
 * and it must run before any other method because they all call through BPlayer. FOpen waits until
 * the player reports ready, closes the current video and opens the new file; the other methods
 * each forward one command or query.
 */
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
		// GetReady fills its argument by reference, and setting copyBack to true makes LateCall
		// write the updated value back into args, where it is read from.
		object ready = null;
		object[] args = new object[] {ready};
		bool[] copyBack = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "GetReady", args, null, null, copyBack, true);
		if (copyBack[0])
		{
			ready = RuntimeHelpers.GetObjectValue(args[0]);
		}
		// Polls GetReady again and again until the player returns a truthy value, so a null or
		// false result keeps this method waiting.
		while (Conversions.ToBoolean(Operators.NotObject(ready)))
		{
			args = new object[] {ready};
			copyBack = new bool[] {true};
			NewLateBinding.LateCall(this.BPlayer, null, "GetReady", args, null, null, copyBack, true);
			if (copyBack[0])
			{
				ready = RuntimeHelpers.GetObjectValue(args[0]);
			}
		}
		// Any video already loaded is closed before the new file is opened.
		NewLateBinding.LateCall(this.BPlayer, null, "CloseVideo", new object[0], null, null, null, true);
		args = new object[] {file};
		copyBack = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "OpenFile", args, null, null, copyBack, true);
		if (copyBack[0])
		{
			file = Conversions.ToString(RuntimeHelpers.GetObjectValue(Conversions.ChangeType(RuntimeHelpers.GetObjectValue(args[0]), typeof(string))));
		}
	}

	public double FGetPosition()
	{
		object position = null;
		object[] args = new object[] {position};
		bool[] copyBack = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "GetPosition", args, null, null, copyBack, true);
		if (copyBack[0])
		{
			position = RuntimeHelpers.GetObjectValue(args[0]);
		}
		// A null position converts to 0.
		return Conversions.ToDouble(position);
	}

	public void FClose()
	{
		NewLateBinding.LateCall(this.BPlayer, null, "ClosePlayer", new object[0], null, null, null, true);
	}

	public void FSetViewMethod(comViewMethod type)
	{
		// The enum member's name, for example "SideBySideLF", is sent as a string, so member names
		// must match the names the player accepts.
		object[] args = new object[] {type.ToString()};
		NewLateBinding.LateCall(this.BPlayer, null, "SetViewingMethod", args, null, null, null, true);
	}

	public void FSetViewMethod()
	{
		// Sends the same string that FSetViewMethod(comViewMethod.SideBySideLF) would send.
		object[] args = new object[] {"SideBySideLF"};
		NewLateBinding.LateCall(this.BPlayer, null, "SetViewingMethod", args, null, null, null, true);
	}

	public void FSetPosition(object Position)
	{
		object[] args = new object[] {Position};
		bool[] copyBack = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "SetPosition", args, null, null, copyBack, true);
		if (copyBack[0])
		{
			Position = RuntimeHelpers.GetObjectValue(args[0]);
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
		// Unlike FSetViewMethod, the enum is passed boxed rather than as its name, so Play goes as
		// 0 and FastBackward as 4.
		object[] args = new object[] {state};
		bool[] copyBack = new bool[] {true};
		NewLateBinding.LateCall(this.BPlayer, null, "SetPlaybackState", args, null, null, copyBack, true);
		if (copyBack[0])
		{
			state = (comStatType) Conversions.ChangeType(RuntimeHelpers.GetObjectValue(args[0]), typeof(comStatType));
		}
	}

	public void FCloseVideo()
	{
		NewLateBinding.LateCall(this.BPlayer, null, "CloseVideo", new object[0], null, null, null, true);
	}

	public StereoPlayer()
	{
		// BIsOpened starts false, and no method in this class changes it.
		this.BIsOpened = false;
		// Launches the executable only when no process with this name is running, so an instance
		// that is already running is reused.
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
