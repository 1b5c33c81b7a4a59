namespace NormalModels
{
    /// <summary>
    /// 游戏特殊模式
    /// </summary>
    public enum EGameSpecialMode
    {
        /// <summary>
        /// 普通模式
        /// </summary>
        ordinary,
        /// <summary>
        /// 链接游戏结束
        /// </summary>
        Playendswhenthegameisfinished
    }
}
