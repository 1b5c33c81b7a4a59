/*
 * Data holder pairing a PlayerId with an IsOnline flag; no logic.
 */
namespace NORDALIO.RPC;

public class NETDATA_PlayerInfo
{
    public bool IsOnline { get; set; }

    public int PlayerId { get; set; }
}
