using NORDALIO.Player._U3D;
using NORDALIO.UI.QH;
using Volo.Abp.EventBus;

namespace NORDALIO.Player
{
    /// <summary>
    /// 启动时的提示 (LoadingShowEvent, 如授权检查没通过的 "auth failt")
    /// </summary>
    public class LoadingWinVM : VMBase, ILocalEventHandler<LoadingShowEvent>
    {
        public string b_Msg { get; set; }

        public Task HandleEventAsync(LoadingShowEvent eventData)
        {
            this.RS(o => o.b_Msg, eventData.Message);
            return Task.CompletedTask;
        }
    }
}
