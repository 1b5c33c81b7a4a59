namespace NORDALIO.General.Application.RPC
{
    // The RPC utility the card service uses (named for its .NET Framework 4.5 build): RPCUtil's client and server,
    // so both ends speak the same protocol.
    public class RPCUtil_Net45 : RPCUtil
    {
    }
}
