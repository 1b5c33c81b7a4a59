/*
 * Data holder with a single Content string, which is null until assigned.
 */
namespace NORDALIO.RPC;

public class NETDATA_Message
{
    public string Content { get; set; }
}
