using System.Windows.Input;
using NORDALIO.Player.QH.UI;
using NORDALIO.UI.QH;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 设置 - 邮件页 (定期把游玩报告发到接收地址)
    /// </summary>
    public class Setting_EmailVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public Setting_EmailVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        public bool b_UseEmail { get; set; }
        public int b_Freq { get; set; }
        public string b_ReciveAddress { get; set; }
        /// <summary>
        /// 发送周期的单位, b_Types 的索引
        /// </summary>
        public int b_Type { get; set; }
        public string b_SenderAddress { get; set; }
        public int b_SenderPort { get; set; }
        public string b_SenderPw { get; set; }
        public string b_SenderServer { get; set; }
        public bool b_SenderSSL { get; set; }
        public string[] b_Types { get; set; }

        public ICommand SaveEmail => new RelayCommand(() => ui.SendSaveEmail(new EMailDto
        {
            useEmail = b_UseEmail,
            freq = b_Freq,
            reciveAddress = b_ReciveAddress,
            type = b_Type,
            senderAddress = b_SenderAddress,
            senderPort = b_SenderPort,
            senderpw = b_SenderPw,
            senderserver = b_SenderServer,
            senderssl = b_SenderSSL,
            sendTypes = b_Types,
        }));

        /// <summary>
        /// 发一封测试邮件到接收地址
        /// </summary>
        public ICommand TestEmail => new RelayCommand(() => ui.SendTestEmail(b_ReciveAddress));
    }
}
