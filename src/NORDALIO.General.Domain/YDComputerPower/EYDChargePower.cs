namespace NORDALIO.General.Domain.YDComputerPower
{
    /// <summary>
    /// 充电宝充放电状态
    /// </summary>
    public enum EYDChargePower
    {
        Charge,
        Discharge
    }
}
