/*
 * Holds only a PayMode value of type NETENUM_PAY_MODE; no behavior.
 */
namespace NORDALIO.RPC;

public class NETDATA_PaySelectedInfo
{
    public NETENUM_PAY_MODE PayMode { get; set; }
}
