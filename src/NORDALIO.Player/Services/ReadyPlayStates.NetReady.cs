/*
 * Exposes the inherited IsReadyOk value through a public read-only property, which returns
 * whatever IsReadyOk holds at each read.
 */
using Volo.Abp.DependencyInjection;

namespace NORDALIO.Player.Services
{
    /// <summary>
    /// 为了保证底层用户UI 以及NET相关的准备就绪，
    /// 防止出现UI已经启动，但是底层服务还未就绪
    /// </summary>

    [ServiceAlias(typeof(ReadyPlayStates))]
    [ServiceAlias(typeof(NetReadyState))]
    public partial class ReadyPlayStates:NetReadyState
    {
        public bool IsReadyStatesOk
        {
            get
            {
                return IsReadyOk;
            }
        }
    }
}
