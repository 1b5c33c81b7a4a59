/*
 * Wraps one bool, result, which is false unless set; no behavior.
 */
namespace NORDALIO.RPC;

public class NETDATA_PayResult
{
    public bool result { get; set; }
}
