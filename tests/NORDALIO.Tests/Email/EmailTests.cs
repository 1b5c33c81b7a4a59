using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.DependencyInjection;
using MimeKit;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.EMail;
using Volo.Abp;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Email
{
    [DependsOn(typeof(EmailModule2), typeof(DataBaseModule), typeof(AbpBackgroundWorkersQuartzModule))]
    public class EmailTestModule : AbpModule
    {
        // The tests run the worker's period themselves: its scheduled start is put an hour off, so it cannot send alongside them.
        public override void ConfigureServices(ServiceConfigurationContext context) => context.Services.AddSingleton(sp =>
        {
            var w = ActivatorUtilities.CreateInstance<EmailWorker2>(sp);
            w.Trigger = Quartz.TriggerBuilder.Create().StartAt(DateTimeOffset.Now.AddHours(1)).Build();
            return w;
        });
    }

    // The mail server: Debian's aiosmtpd keeping every mail in a Maildir.
    public class SmtpFixture : IDisposable
    {
        public readonly string Dir = Directory.CreateTempSubdirectory("mail").FullName;
        public readonly int Port;
        private readonly Process smtp;

        public SmtpFixture()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m aiosmtpd -n -l 127.0.0.1:{Port} -c aiosmtpd.handlers.Mailbox {Path.Combine(Dir, "mail")}"));
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", Port).Dispose(); return; } catch { Thread.Sleep(100); }
            }
        }

        public List<MimeMessage> MailsTo(string address) => Directory.Exists(Path.Combine(Dir, "mail", "new"))
            ? Directory.GetFiles(Path.Combine(Dir, "mail", "new")).Select(o => MimeMessage.Load(o)).Where(o => o.To.ToString().Contains(address)).ToList()
            : new();

        public void Dispose()
        {
            smtp.Kill();
            smtp.WaitForExit(5000);
            Directory.Delete(Dir, true);
        }
    }

    public class EmailTests : IClassFixture<SmtpFixture>, IDisposable
    {
        private readonly SmtpFixture smtp;
        private readonly string dbFile = Path.Combine(Directory.CreateTempSubdirectory("emaildb").FullName, "nordalio.db");
        private readonly DBHelper db;
        private AbpApplication app;

        public EmailTests(SmtpFixture smtp)
        {
            this.smtp = smtp;
            db = new DBHelper(dbFile);
        }

        // The player with EmailModule2 on its own database; the settings come as the Unity UI saves them.
        private EmailWorker2 Start(bool enable, string to)
        {
            app = TestApp.Start<EmailTestModule>(("nordalio2:db", dbFile));
            app.ServiceProvider.GetRequiredService<IEmailWorker>().SaveEmail(new EmailSendDto
            {
                EnableEmail = enable, EmailSendPeriod = 1, SendEmailType = 0, ReceiveEmailAddress = to, SendEmailAddress = "player@nordalio.test",
                SendServerIP = "127.0.0.1", SendServerPort = smtp.Port, SendEmailPassword = "pw", EnableSSL = false,
            });
            return app.ServiceProvider.GetRequiredService<EmailWorker2>();
        }

        [Fact]
        public void Report_mail_goes_when_the_period_is_over_and_not_before()
        {
            db.SetVal("Email发送时间记录", DateTime.Now.AddHours(-23).ToString("yyyy-MM-dd HH:mm:ss"));
            db.Handler(c => Dapper.SqlMapper.Execute(c, "insert into PlayReport (CreatedTime, GameCode, GameName, UnitPrice, Totle, PlayPeople, PlayTime) values (@t, 'G1', '过山车', 15, 30, 2, 300)", new { t = DateTime.Now.AddHours(-1) }));
            var worker = Start(true, "report@nordalio.test");

            worker.Execute(null).Wait();
            Assert.Empty(smtp.MailsTo("report@nordalio.test"));

            db.SetVal("Email发送时间记录", DateTime.Now.AddHours(-25).ToString("yyyy-MM-dd HH:mm:ss"));
            worker.Execute(null).Wait();
            var mail = Assert.Single(smtp.MailsTo("report@nordalio.test"));
            Assert.Contains("过山车", mail.TextBody);
            Assert.True(DateTime.Now - DateTime.Parse(db.GetVal("Email发送时间记录")) < TimeSpan.FromMinutes(1));

            worker.Execute(null).Wait();
            Assert.Single(smtp.MailsTo("report@nordalio.test"));
        }

        [Fact]
        public void Test_mail_goes_to_the_given_address_and_a_failure_reaches_the_caller()
        {
            var worker = Start(true, "report2@nordalio.test");
            worker.TestEmail("check@nordalio.test");
            Assert.Equal("测试邮件", Assert.Single(smtp.MailsTo("check@nordalio.test")).Subject);

            db.SetVal("发送端口", 1); // nothing listens there
            Assert.ThrowsAny<Exception>(() => worker.TestEmail("check@nordalio.test"));
        }

        [Fact]
        public void Disabled_email_sends_nothing()
        {
            var worker = Start(false, "off@nordalio.test");
            worker.Execute(null).Wait();
            Assert.Empty(smtp.MailsTo("off@nordalio.test"));
            Assert.Null(db.GetVal("Email发送时间记录"));
        }

        public void Dispose()
        {
            app?.Dispose();
            Directory.Delete(Path.GetDirectoryName(dbFile), true);
        }
    }
}
