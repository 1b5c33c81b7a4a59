namespace NORDALIO.Player.Services.HW.MDB
{
    public enum EMDBTrigger
    {
        硬件初始完成,
    }
}
