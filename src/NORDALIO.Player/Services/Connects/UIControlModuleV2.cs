using NORDALIO.Player._Config;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.Connects
{
    /// <summary>
    /// 设置 (app.json nordalio2: MachineType, hw, debug, cast) 绑定到选项, 控制板/界面连接/主状态机按它们工作
    /// </summary>
    [DependsOn(typeof(OptionsModule))]
    public class UIControlModuleV2 : AbpModule
    {
    }
}
