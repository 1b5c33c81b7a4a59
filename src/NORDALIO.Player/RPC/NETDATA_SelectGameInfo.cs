/*
 * Data holder. PlayerIndexList is a public field that starts as an empty list, while the strings
 * start as null.
 */
using System.Collections.Generic;

namespace NORDALIO.RPC;

public class NETDATA_SelectGameInfo
{
    public string GameCode { get; set; }

    public string GameName { get; set; }

    public List<bool> PlayerIndexList = new List<bool>();
}
