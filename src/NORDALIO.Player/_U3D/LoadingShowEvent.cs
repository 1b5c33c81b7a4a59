namespace NORDALIO.Player._U3D
{
    /// <summary>
    /// 启动时要显示的提示 (EncryptShow)
    /// </summary>
    public class LoadingShowEvent
    {
        public string Message { get; set; }
    }
}
