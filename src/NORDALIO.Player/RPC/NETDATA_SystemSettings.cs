/*
 * Data holder with two password strings and a float PlayTime; no logic.
 */
namespace NORDALIO.RPC;

public class NETDATA_SystemSettings
{
    public string ManagerPassword { get; set; }

    public string OperatorPassword { get; set; }

    public float PlayTime { get; set; }
}
