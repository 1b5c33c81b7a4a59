using Microsoft.Extensions.Logging;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Lan;

namespace NORDALIO.Player.Services.EMail
{
    /// <summary>
    /// WPF 界面: 设置页的 SaveEmail / TestEmail 到 EmailWorker2 的同一工作; 测试邮件发不出去时在界面上提示原因
    /// </summary>
    public class EmailWorker : EmailWorker2
    {
        public EmailWorker(DBHelper db, ILogger<EmailWorker2> log, UIRPC_Server ui, UIRPC_Client uiClient, LanInit lan) : base(db, log)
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
            ui.TestEmail += (s, e) =>
            {
                try
                {
                    TestEmail(e);
                }
                catch (Exception ex)
                {
                    uiClient.ShowMSG(lan.GetTrans("提示"), ex.Message);
                }
            };
        }
    }
}
