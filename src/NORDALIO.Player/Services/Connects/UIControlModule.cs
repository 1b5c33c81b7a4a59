using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.Connects
{
    /// <summary>
    /// WPF 版: 同 UIControlModuleV2, 设置 (app.json nordalio2) 绑定到选项
    /// </summary>
    [DependsOn(typeof(UIControlModuleV2))]
    public class UIControlModule : AbpModule
    {
    }
}
