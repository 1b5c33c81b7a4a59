// Example for StereoPlayer: plays a side-by-side 3D video full screen in Stereoscopic Player.
// Usage: ssplayer320.Example <video file>   (Windows, Stereoscopic Player installed)
if (args.Length != 1 || !OperatingSystem.IsWindows())
{
    Console.Error.WriteLine("usage (Windows with Stereoscopic Player): ssplayer320.Example <video file>");
    return 1;
}
var player = new StereoPlayer();
player.FInit();
player.FOpen(args[0]);
player.FSetViewMethod(StereoPlayer.comViewMethod.SideBySideLF);
player.EnterFullscreenMode();
player.FSetPlaybackState(StereoPlayer.comStatType.Play);
Console.WriteLine("Playing; press Enter to stop.");
Console.ReadLine();
player.FCloseVideo();
player.FClose();
return 0;
