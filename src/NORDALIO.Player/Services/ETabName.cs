namespace NORDALIO.Player.Services
{
    /// <summary>
    /// 设置页左侧的页签 (the int value indexes ToolVM.b_leftbtnv)
    /// </summary>
    public enum ETabName
    {
        模拟游戏,
        系统维护,
        键盘布局,
        离线卡片,
        场地信息,
        ContentSetting,
        Update,
    }
}
