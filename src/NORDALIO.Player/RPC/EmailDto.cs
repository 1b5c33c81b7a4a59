namespace NORDALIO.RPC
{
    /// <summary>
    /// 邮件发送类型: Email发送周期 的单位
    /// </summary>
    public enum EMAIL_SEND_TYPE
    {
        按天,
        按周,
        按月,
    }
}

namespace NORDALIO.Player.Services.EMail
{
    /// <summary>
    /// Unity 界面的邮件设置 (NETDATA_EmailInfo)
    /// </summary>
    public class EmailSendDto
    {
        public int EmailSendPeriod { get; set; }
        public bool EnableEmail { get; set; }
        public bool EnableSSL { get; set; }
        public string ReceiveEmailAddress { get; set; }
        public string SendEmailAddress { get; set; }
        public string SendEmailPassword { get; set; }
        public int SendEmailType { get; set; }
        public string SendServerIP { get; set; }
        public int SendServerPort { get; set; }
    }
}

namespace NORDALIO.Player.QH.UI
{
    /// <summary>
    /// WPF 设置页的邮件设置 (Setting_EmailVM)
    /// </summary>
    public class EMailDto
    {
        public bool useEmail { get; set; }
        public int freq { get; set; }
        public string reciveAddress { get; set; }
        public int type { get; set; }
        public string senderAddress { get; set; }
        public int senderPort { get; set; }
        public string senderpw { get; set; }
        public string senderserver { get; set; }
        public bool senderssl { get; set; }
        public string[] sendTypes { get; set; }
    }
}
