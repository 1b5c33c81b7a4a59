/*
 * Data holder with a GameName string and the ints Duration and PlayTime; no logic.
 */
namespace NORDALIO.RPC;

public class NETDATA_PlayingGameProgressInfo
{
    public int Duration { get; set; }

    public string GameName { get; set; }

    public int PlayTime { get; set; }
}
