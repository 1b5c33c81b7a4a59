namespace NORDALIO.Player.Services.Share
{
    /// <summary>
    /// 错误提示 (WPF 版和 QH 版登记为单例; 没有调用者)
    /// </summary>
    public class ShowErroHanlder
    {
    }
}
