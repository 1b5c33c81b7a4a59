/*
 * Plain data holder. StartTime is kept as a string, and the two prices are float rather than
 * decimal.
 */
namespace NORDALIO.RPC;

public class NETDATA_Statistics
{
    public int Duration { get; set; }

    public string Name { get; set; }

    public int Players { get; set; }

    public string StartTime { get; set; }

    public float TotalPrice { get; set; }

    public float UnitPrice { get; set; }
}
