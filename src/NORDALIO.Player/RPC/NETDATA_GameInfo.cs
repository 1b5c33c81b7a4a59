/*
 * Plain data holder with no logic. CategoryFlagList and Tips start as null, so readers must check
 * them. Price and GamePrice are decimal, while the counts and levels are int.
 */
using System.Collections.Generic;

namespace NORDALIO.RPC;

public class NETDATA_GameInfo
{
    public List<string> CategoryFlagList { get; set; }

    public string Desc { get; set; }

    public int Duration { get; set; }

    public int EyeCount { get; set; }

    public string GameCode { get; set; }

    public string GameName { get; set; }

    public string ImageURL { get; set; }

    public bool IsCollected { get; set; }

    public int PlayCount { get; set; }

    public decimal Price { get; set; }

    public decimal GamePrice { get; set; }

    public int Sort { get; set; }

    public int StarLevel { get; set; }

    public IEnumerable<string> Tips { get; set; }
}
