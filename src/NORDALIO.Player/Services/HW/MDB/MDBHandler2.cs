/*
 * Replaces the base start-up with a Stateless machine that starts in 初始化中 and moves to 空闲 once the
 * serial port reports open. Leaving 初始化中 sends 使能刷卡 and then 商品制作成功. The machine keeps its own
 * state, separate from the inherited state field that Port_DataReceived switches on.
 */
using Microsoft.Extensions.Logging;
using Stateless;
using System.Threading;
using System.Threading.Tasks;

namespace NORDALIO.Player.Services.HW.MDB
{
    public class MDBHandler2 : MDBHandler
    {
        StateMachine<EMDBState, EMDBTrigger> fsm;
        public MDBHandler2(ILogger<MDBHandler2> log) : base(log)
        {

        }

        public override void Init()
        {
            if (IsInit) return;
            // IsInit is set before the port is opened, so a second call returns at once even while
            // the open is still pending.
            IsInit = true;
            //初始化状态机
            fsm = new StateMachine<EMDBState, EMDBTrigger>(EMDBState.初始化中);
            InitFSM();
            //初始化硬件
            hw = new PortProcessor
            {
                Name = "COM5",
                Baund = 9600
            };
            hw.Recive += Port_DataReceived;
            hw.InitComponent();
            //等待硬件初始化完成后，触发
            new Task(() =>
            {
                // Checks once a second; the trigger fires only after IsOpen becomes true, so the
                // OnExit commands go out after the port has opened.
                while (hw.IsOpen == false)
                {
                    Thread.Sleep(1000);
                }
                fsm.Fire(EMDBTrigger.硬件初始完成);
            }).Start();
        }
        private void InitFSM()
        {
            //初始化状态机
            fsm.Configure(EMDBState.初始化中)
                .Permit(EMDBTrigger.硬件初始完成, EMDBState.空闲);
            fsm.Configure(EMDBState.初始化中).OnExit(
                () =>
                {
                    //硬件初始化完成
                    //初始化后，先发送使能刷卡
                    SendCMD(DataDto.EMDBCMD.使能刷卡);
                    //再发送商品制作成功
                    SendCMD(DataDto.EMDBCMD.商品制作成功);
                });
        }
    }
}
