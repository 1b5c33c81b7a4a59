namespace NORDALIO.Player.Services.EMuns
{
    public enum EMachineType
    {
        VR,
        TimeMachine,
        mini
    }
}
