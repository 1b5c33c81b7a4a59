namespace NORDALIO.General.Application.RPC
{
    // The .NET Framework 4.5 build of the RPC (003) joined to this one: its RealProxy client and its server
    // are replaced by RPCUtil's, so both ends speak the same protocol.
    public class RPCUtil_Net45 : RPCUtil
    {
    }
}
