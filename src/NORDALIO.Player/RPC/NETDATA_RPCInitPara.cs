/*
 * Holds one LANGUAGE_TYPE property, Languange; no logic.
 */
namespace NORDALIO.RPC;

public class NETDATA_RPCInitPara
{
    public LANGUAGE_TYPE Languange { get; set; }
}
