/*
 * Data holder pairing a Local and a Server string, with no comparison logic.
 */
namespace NORDALIO.RPC;

public class NETDATA_VersionInfo
{
    public string Local { get; set; }

    public string Server { get; set; }
}
