namespace NORDALIO.Player.QH.UI
{
    /// <summary>
    /// 场地信息: 操作员/管理员密码, 游戏开始倒计时, 播放时间
    /// </summary>
    public class SavePWDto
    {
        public string OpPW { get; set; }
        public string ManagerPW { get; set; }
        public double GameStartCountdown { get; set; }
        public double PlayingTime { get; set; }
    }
}
