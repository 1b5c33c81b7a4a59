namespace NORDALIO.Player.UI.Tools
{
    // 设置页各页面的 UI 单例 (SettingModule 注册; 页面的数据与事件由各自的处理者管)
    public class Setting_ControlUI { }
    public class Setting_DataUI { }
    public class Setting_EmailUI { }
    public class Setting_PriceUI { }
    public class Setting_VersionUI { }
}
