using MailKit.Net.Smtp;
using MailKit.Security;
using Microsoft.Extensions.Logging;
using MimeKit;
using NORDALIO.Player.Services.Database;
using NORDALIO.RPC;
using Quartz;
using Volo.Abp.BackgroundWorkers.Quartz;

namespace NORDALIO.Player.Services.EMail
{
    public interface IEmailWorker
    {
        void SaveEmail(EmailSendDto dto);
        void TestEmail(string address);
    }

    public interface IEmailWorker2 : IEmailWorker
    {
    }

    /// <summary>
    /// 启用EMAIL 时, 每个 Email发送周期 把游玩报告发到 接收邮件地址, 并记下发送时间 (Email发送时间记录)
    /// </summary>
    public class EmailWorker2 : QuartzBackgroundWorkerBase, IEmailWorker2
    {
        protected readonly DBHelper db;
        protected readonly ILogger log;

        public EmailWorker2(DBHelper db, ILogger<EmailWorker2> log)
        {
            this.db = db;
            this.log = log;
            JobDetail = JobBuilder.Create(GetType()).Build();
            Trigger = TriggerBuilder.Create().StartNow().WithSimpleSchedule(o => o.WithIntervalInMinutes(1).RepeatForever()).Build();
        }

        public override Task Execute(IJobExecutionContext context)
        {
            lock (this) // the every-minute run and a run from outside must not both send the same report
            try
            {
                if (!db.GetVal<bool>("启用EMAIL"))
                {
                    return Task.CompletedTask;
                }
                var now = DateTime.Now;
                DateTime.TryParse(db.GetVal("Email发送时间记录"), out var last);
                var n = Math.Max(1, db.GetVal<int>("Email发送周期"));
                var next = (EMAIL_SEND_TYPE)db.GetVal<int>("邮件发送类型") switch
                {
                    EMAIL_SEND_TYPE.按周 => last.AddDays(7 * n),
                    EMAIL_SEND_TYPE.按月 => last.AddMonths(n),
                    _ => last.AddDays(n),
                };
                if (last != default && now < next)
                {
                    return Task.CompletedTask;
                }
                var reports = (db.GetReports() ?? new()).Where(o => o.CreatedTime > last && o.CreatedTime <= now).ToList();
                var lines = reports.Select(o => $"{o.CreatedTime:yyyy-MM-dd HH:mm:ss}\t{o.GameName ?? o.GameCode}\t{o.PlayTime}\t{(o.ActualPeople > 0 ? o.ActualPeople : o.PlayPeople)}\t{o.UnitPrice}\t{o.Totle}");
                var body = $"时间\t游戏\t时长\t人数\t单价\t总价{Environment.NewLine}{string.Join(Environment.NewLine, lines)}{Environment.NewLine}" +
                    $"场次: {reports.Count}  总收入: {reports.Sum(o => o.Totle)}";
                Send(db.GetVal("接收邮件地址"), $"游玩报告 {(last == default ? "" : last.ToString("yyyy-MM-dd HH:mm"))} - {now:yyyy-MM-dd HH:mm}", body);
                db.SetVal("Email发送时间记录", now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Email");
            }
            return Task.CompletedTask;
        }

        public void SaveEmail(EmailSendDto dto)
        {
            db.SetVal("启用EMAIL", dto.EnableEmail);
            db.SetVal("Email发送周期", dto.EmailSendPeriod);
            db.SetVal("邮件发送类型", dto.SendEmailType);
            db.SetVal("接收邮件地址", dto.ReceiveEmailAddress);
            db.SetVal("发送邮件地址", dto.SendEmailAddress);
            db.SetVal("发送服务器", dto.SendServerIP);
            db.SetVal("发送端口", dto.SendServerPort);
            db.SetVal("发送邮件密码", dto.SendEmailPassword);
            db.SetVal("使用SSL", dto.EnableSSL);
        }

        public void TestEmail(string address)
        {
            try
            {
                Send(address, "测试邮件", $"NORDALIO 测试邮件 {DateTime.Now:yyyy-MM-dd HH:mm:ss}");
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Email test");
                throw;//调用方要知道测试邮件没发出去
            }
        }

        private void Send(string to, string subject, string body)
        {
            var from = db.GetVal("发送邮件地址");
            var msg = new MimeMessage();
            msg.From.Add(MailboxAddress.Parse(from));
            msg.To.Add(MailboxAddress.Parse(to));
            msg.Subject = subject;
            msg.Body = new TextPart("plain") { Text = body };
            using var smtp = new SmtpClient { Timeout = 30000 };
            smtp.Connect(db.GetVal("发送服务器"), db.GetVal<int>("发送端口"), db.GetVal<bool>("使用SSL") ? SecureSocketOptions.Auto : SecureSocketOptions.None);
            var pw = db.GetVal("发送邮件密码");
            if (!string.IsNullOrEmpty(pw) && smtp.Capabilities.HasFlag(SmtpCapabilities.Authentication))
            {
                smtp.Authenticate(from, pw);
            }
            smtp.Send(msg);
            smtp.Disconnect(true);
            log.LogInformation($"Email sent to {to}: {subject}");
        }
    }
}
