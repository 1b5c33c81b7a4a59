/*
 * Plain data holder for a payment. Coin counts and players are int, money amounts are decimal, all
 * properties are settable and there is no logic.
 */
namespace NORDALIO.RPC;

public class NETDATA_PayInfo
{
    public int AmountCoins { get; set; }

    public decimal AmountPaid { get; set; }

    public string GameName { get; set; }

    public int NeedCoins { get; set; }

    public NETENUM_PAY_MODE PayMode { get; set; }

    public int Players { get; set; }

    public string QRCode { get; set; }

    public decimal TotalPrice { get; set; }

    public decimal UnitPrice { get; set; }

    public bool UseGameTokens { get; set; }
}
