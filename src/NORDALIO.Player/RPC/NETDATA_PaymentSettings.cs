/*
 * Plain settings holder with no logic. Money fields are decimal, flags are bool, and the APPID,
 * KEY and MACHID strings stay null until assigned.
 */
namespace NORDALIO.RPC;

public class NETDATA_PaymentSettings
{
    public string APPID { get; set; }

    public decimal CoinMoneyConversionRate { get; set; }

    public bool EnableCoinPayment { get; set; }

    public bool EnableICCardPayment { get; set; }

    public bool EnableWXPayment { get; set; }

    public string KEY { get; set; }

    public string MACHID { get; set; }

    public string MonetaryUint { get; set; }

    public decimal Price { get; set; }

    public bool UseGameTokens { get; set; }
}
