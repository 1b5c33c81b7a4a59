/*
 * Turns network callbacks from the chairs into state machine triggers. Each handler publishes an
 * FSMEvent on the local event bus, which LoopTestFSM.HandleEventAsync receives, and blocks with
 * Wait until publishing completes. Play errors and ready signals are also echoed to the view
 * model's message log.
 */
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Games;
using NORDALIO.Player.Services.Share;

using Microsoft.Extensions.Logging;

using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;

namespace NORDALIO.Player.LoopTest
{
    public class LoopTestNetReciveServer
    {
        private readonly ILocalEventBus bus;
        private readonly ILogger<LoopTestNetReciveServer> log;
        private readonly LoopTestVM ui;

        public LoopTestNetReciveServer(ILocalEventBus bus, ILogger<LoopTestNetReciveServer> log, LoopTestVM ui)
        {
            this.bus = bus;
            this.log = log;
            this.ui = ui;
        }


        /// <summary>
        /// 接收到播放进度
        /// </summary>
        /// <param name="a"></param>
        public void Broadcastpace(C_ProgressMSG_Timespan a)
        {
            // The progress message travels as the trigger argument so 运行游戏 can update the progress
            // bar.
            bus.PublishAsync(new FSMEvent<LoopTestFSM.ETrigger>(LoopTestFSM.ETrigger.播放进度, a)).Wait();
        }

        /// <summary>
        /// 接收到结束游戏
        /// </summary>
        /// <param name="tmp"></param>
        public void Endoftheplay(C_StopArg tmp)
        {
            log.LogInformation("Signal receiving end game");
            bus.PublishAsync(new FSMEvent<LoopTestFSM.ETrigger>(LoopTestFSM.ETrigger.播放结束)).Wait();
        }

        /// <summary>
        /// 接收到播放出错
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="OtherData"></param>
        public void Playbackerror(C_PlayErroMSG dto, object OtherData)
        {
            // The same text goes to the debug log through VRHelper.ZHStr and to the on-screen log.
            log.LogDebug(VRHelper.ZHStr($"received[{OtherData}]Number machine[{dto.GameId}]Play[{dto.ErroType}]Error signal{dto.Msg}"));
            ui.ShowMsg($"received[{OtherData}]Number machine[{dto.GameId}]Play[{dto.ErroType}]Error signal{dto.Msg}");
            bus.PublishAsync(new FSMEvent<LoopTestFSM.ETrigger>(LoopTestFSM.ETrigger.播放出错)).Wait();

        }

        /// <summary>
        /// 接收到准备信号
        /// </summary>
        /// <param name="str"></param>
        /// <param name="OtherData"></param>
        public void Readytoplayfromthemachine(string str, object OtherData, MachineName m)
        {
            log.LogInformation("Receive the preparation signal[{0}]", m);
            ui.ShowMsg($"Receive the preparation signal[{m}]");
            // Machine numbers are 1-based while the state machine indexes chairs from 0, so
            // machine 1 becomes index 0. The int argument selects the int-parameterized 从机准备好
            // trigger.
            bus.PublishAsync(new FSMEvent<LoopTestFSM.ETrigger>(LoopTestFSM.ETrigger.从机准备好, m.Num - 1)).Wait();
        }
    }
}
