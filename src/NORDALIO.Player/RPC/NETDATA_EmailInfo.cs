/*
 * Plain settings holder with public get/set properties and no logic. The ints and flags default to
 * zero and false, and the strings to null, until set.
 */
namespace NORDALIO.RPC;

public class NETDATA_EmailInfo
{
    public int EmailSendPeriod { get; set; }

    public bool EnableEmail { get; set; }

    public bool EnableSSL { get; set; }

    public string ReceiveEmailAddress { get; set; }

    public string SendEmailAddress { get; set; }

    public string SendEmailPassword { get; set; }

    public EMAIL_SEND_TYPE SendEmailType { get; set; }

    public string SendServerIP { get; set; }

    public int SendServerPort { get; set; }
}
