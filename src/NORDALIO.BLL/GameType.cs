namespace NormalModels
{
    /// <summary>
    /// 游戏类型
    /// </summary>
    public enum GameType
    {
        /// <summary>
        /// VR5D游戏 (0 为普通游戏)
        /// </summary>
        VR5D = 1
    }
}

namespace NORDALIO.Enums
{
    /// <summary>
    /// 游戏窗口处理方式
    /// </summary>
    public enum EWindowGameType
    {
    }

    /// <summary>
    /// 玩法动作类型
    /// </summary>
    public enum EPlayActType
    {
    }
}
