using NORDALIO.Player.Services.EMuns;

namespace NORDALIO.Player.Services.Options
{
    /// <summary>
    /// app.json nordalio2
    /// </summary>
    public class NormalConfig
    {
        public EMachineType MachineType { get; set; }
    }
}
