using Microsoft.Extensions.Logging;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.EMail
{
    /// <summary>
    /// WPF 界面: 设置页的 SaveEmail / TestEmail 到 EmailWorker2 的同一工作
    /// </summary>
    public class EmailWorker : EmailWorker2
    {
        public EmailWorker(DBHelper db, ILogger<EmailWorker2> log, UIRPC_Server ui) : base(db, log)
        {
            ui.SaveEmail += (s, e) => SaveEmail(new EmailSendDto
            {
                EnableEmail = e.useEmail,
                EmailSendPeriod = e.freq,
                SendEmailType = e.type,
                ReceiveEmailAddress = e.reciveAddress,
                SendEmailAddress = e.senderAddress,
                SendServerIP = e.senderserver,
                SendServerPort = e.senderPort,
                SendEmailPassword = e.senderpw,
                EnableSSL = e.senderssl,
            });
            ui.TestEmail += (s, e) => TestEmail(e);
        }
    }
}
