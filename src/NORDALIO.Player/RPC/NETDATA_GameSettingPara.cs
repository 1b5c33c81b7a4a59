/*
 * Plain data holder with no behavior: a subset of the game fields, all with auto-property
 * defaults.
 */
namespace NORDALIO.RPC;

public class NETDATA_GameSettingPara
{
    public int Duration { get; set; }

    public string GameCode { get; set; }

    public string GameName { get; set; }

    public bool IsCollected { get; set; }

    public decimal Price { get; set; }

    public int Sort { get; set; }

    public int StarLevel { get; set; }
}
