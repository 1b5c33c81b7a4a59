/*
 * Drives a card payment device on serial port COM5 at 9600 baud. Commands go out as byte frames
 * from DataDto, and replies come back through Port_DataReceived, which advances the state field
 * and raises the events. A payment starts with ReadyPay, then replies move state through 准备发起付款
 * and 卡头开始付款 to 支付成功, 支付取消 or 支付超时, and back to 空闲. Init must run first because it creates the
 * port that every send uses. Background tasks poll state to resend the completion command or to
 * restart the device.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace NORDALIO.Player.Services.HW.MDB
{
    public class MDBHandler : IMDBHandler
    {
        protected readonly ILogger<MDBHandler> log;
        protected PortProcessor hw;

        /// <summary>
        /// Shared by the serial receive handler, the public calls and the background tasks; a reply
        /// is acted on only when it matches the current state.
        /// </summary>
        protected EMDBState state = EMDBState.初始化中;

        DataDto data = new DataDto();
        //发起支付的金额000.00
        protected decimal mCurrentMoney = 0;
        EMDBState lastState;
        /// <summary>
        /// The two price bytes of the last ReadyPay frame.
        /// </summary>
        byte[] mCurrentMoneyBuf;
        public MDBHandler(ILogger<MDBHandler> log)
        {
            this.log = log;
        }
        public bool IsInit { get; set; } = false;
        public event EventHandler PayOver;
        /// <summary>
        /// 取消支付
        /// </summary>
        public event EventHandler CancelPay;
        /// <summary>
        /// 发起付款失败
        /// </summary>
        public event EventHandler ReadyPayErro;
        /// <summary>
        /// 显示消息
        /// </summary>
        public event Action<string> ShowMsg;
        public virtual void Init()
        {
            // The guard also keeps the PayOver handler below from being subscribed twice.
            if (IsInit) return;
            hw = new PortProcessor
            {
                Name = "COM5",
                Baund = 9600
            };
            hw.Recive += Port_DataReceived;
            hw.InitComponent();
            //初始化完成，使能刷卡
            SendCMD(HW.MDB.DataDto.EMDBCMD.使能刷卡);
            //支付成功处理
            PayOver += (s, e) => { PaySuccess(mCurrentMoney); };
            state = EMDBState.空闲;
            IsInit = true;
        }
        /// <summary>
        /// 支付准备，显示付款金额
        /// 对方没有确认支付金额，故单机也不确认支付金额，直接用总金额做支付准备
        /// </summary>
        /// <param name="money"></param>
        public virtual void ReadyPay(decimal money)
        {
            //单机代码，支付时，先使能刷卡
            SendCMD(DataDto.EMDBCMD.使能刷卡);
            // 单机代码，等待发起付款命令后，才执行下面操作，功能与 PayOnce 类似
            if (state != EMDBState.空闲 && state != EMDBState.准备发起付款) return;
            // Reached only in 空闲 or 准备发起付款; in any other state the call has only re-sent 使能刷卡.
            mCurrentMoney = money;
            var buf = data.GetPrice(money, out mCurrentMoneyBuf);
            // State is set before the frame is written, so the reply is handled by the 准备发起付款
            // case.
            state = EMDBState.准备发起付款;
            HardWareWriterHelper.Write(hw, buf);
        }
        //设置对应的字符串信号 
        public void SendCMD(DataDto.EMDBCMD cmd, int money = 0)
        {
            // The stored frame is sent as is, except for 发起付款. For that command the money argument
            // is in cents: 250 becomes 2.50, and GetPrice turns it back into 250.
            byte[] buf = data.Buf[cmd];
            switch (cmd)
            {
                case DataDto.EMDBCMD.发起付款:
                    buf = data.GetPrice(money / 100M, out _);
                    break;
                default:
                    break;
            }
            HardWareWriterHelper.Write(hw, buf);
        }
        /// <summary>
        /// 发送取消付款信号
        /// </summary>
        public void StopPay()
        {
            switch (state)
            {
                //发起付款
                case EMDBState.准备发起付款:
                    {
                        // Until the device has answered the payment frame, stopping is local:
                        // state returns to 空闲 and nothing is sent.
                        state = EMDBState.空闲;
                        ShowMsg?.Invoke($"Entry State:{state}");
                        return;
                    }
                case EMDBState.卡头开始付款:
                    {
                        //卡头开始付款，发送取消付款命令
                        SendCMD(DataDto.EMDBCMD.取消商品);
                        // State is not changed here; later replies handled in Port_DataReceived
                        // move it on.
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// 支付成功调用的接口
        /// </summary>
        /// <param name="money"></param>
        protected virtual void PaySuccess(decimal money)
        {
        }
        //串口收到信息
        protected void Port_DataReceived(object sender, byte[] e)
        {
            // Spaces are removed and each CRLF becomes "-", so bytes reading "01\r\n" compare as
            // "01-". Every match below uses this form.
            string txt = Encoding.ASCII.GetString(e).Replace(" ", "").Replace("\r\n", "-");
            ShowMsg?.Invoke(txt.Replace("\r\n", "\\r\\n"));
            ShowMsg?.Invoke($"State:{state}");
            switch (state)
            {
                case EMDBState.准备发起付款:
                    {
                        // Either reply ending in 1006 to the payment frame is treated as an error:
                        // ReadyPayErro is raised and the handler is idle again.
                        if (txt.Equals("00-1006-") || txt.Equals("01-1006-"))
                        {
                            //返回错误"01000-10006-" 该信号为发起付款后的返回信号 并且返回到开始信号 等待下一次消费
                            ReadyPayErro?.Invoke(this, null);
                            state = EMDBState.空闲;
                        }
                        //0100- 正常返回命令
                        else if (txt.Equals("01-") || txt.Equals("00-"))
                        {
                            state = EMDBState.卡头开始付款;
                        }
                        break;
                    }
                case EMDBState.卡头开始付款:
                    {
                        // StartsWith rather than Equals, so extra text after 1005 still counts.
                        if (txt.StartsWith("1005"))
                        {
                            state = EMDBState.支付成功;
                            //通知支付成功，开始制作
                            new Task(() =>
                            {
                                // PayOver runs on this task, so PaySuccess does not hold up the
                                // receive handler. The loop then sends 交易完成 every 3 seconds until
                                // a 1007 reply moves state out of 支付成功.
                                PayOver?.Invoke(this, null);
                                //等待其他设备确认金额
                                Thread.Sleep(1000);
                                //重复发送交易完成，确保对方处理交易完成信号 至到收到1007
                                while (state == EMDBState.支付成功)
                                {
                                    SendCMD(DataDto.EMDBCMD.交易完成);
                                    Thread.Sleep(3000);
                                }
                            }).Start();
                        }
                        else if (txt.Equals("0606-"))
                        {
                            state = EMDBState.支付取消;
                            // Starts the 30-second watchdog that restarts the device if no 1004
                            // reply arrives.
                            ProCancelPay();
                        }
                        else if (txt.Equals("1006-"))
                        {
                            state = EMDBState.支付超时;
                        }
                        break;
                    }
                case EMDBState.支付成功:
                    {
                        //支付成功，收到1007，进入空闲
                        if (txt.Equals("01-1007-") || txt.Equals("00-1007-"))
                        {
                            state = EMDBState.空闲;
                        }
                        break;
                    }
                case EMDBState.支付超时:
                case EMDBState.支付取消:
                    {
                        //支付超时，收到1004，进入空闲
                        if (txt.Equals("1004-"))
                        {
                            // CancelPay is raised only here, after the 1004 reply; the watchdog
                            // path reaches 空闲 without it.
                            state = EMDBState.空闲;
                            CancelPay?.Invoke(this, null);
                        }
                        break;
                    }
                default:
                    break;
            }
            lastState = state;
        }
        private void ProCancelPay()
        {
            //支付取消处理
            new Task(() =>
            {
                DateTime dt = DateTime.Now;
                // Polls every 100 ms. A 1004 reply ends the loop by leaving 支付取消; otherwise, after
                // 30 seconds 重启 is sent and, 5 seconds later, state is forced to 空闲.
                while (state == EMDBState.支付取消)
                {
                    Thread.Sleep(100);
                    //30秒没收到1004，重启硬件
                    if (DateTime.Now - dt >= TimeSpan.FromSeconds(30))
                    {
                        SendCMD(DataDto.EMDBCMD.重启);
                        Thread.Sleep(5000);
                        ShowMsg?.Invoke("30秒重启");
                        state = EMDBState.空闲;
                        ShowMsg?.Invoke($"Entry State:{state}");
                        return;
                    }
                }
            }).Start();
        }
    }
}
