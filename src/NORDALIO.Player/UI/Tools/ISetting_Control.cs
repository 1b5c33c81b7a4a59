namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 模拟游戏页 (标准机型 Setting_Control, 时光机 Setting_Control_TimeMachine)
    /// </summary>
    public interface ISetting_Control
    {
        object DataContext { get; set; }
    }
}
