// Example for oblaVel: plays a side-by-side 3D video full screen in Stereoscopic Player.
// Usage: ssplayer320.Example <video file>   (Windows, Stereoscopic Player installed)
if (args.Length != 1 || !OperatingSystem.IsWindows())
{
    Console.Error.WriteLine("usage (Windows with Stereoscopic Player): ssplayer320.Example <video file>");
    return 1;
}
var player = new oblaVel();
player.FInit();
player.FOpen(args[0]);
player.FSetViewMethod(oblaVel.comViewMethod.SideBySideLF);
player.EnterFullscreenMode();
player.FSetPlaybackState(oblaVel.comStatType.Play);
Console.WriteLine("Playing; press Enter to stop.");
Console.ReadLine();
player.FCloseVideo();
player.FClose();
return 0;
