/*
 * Holds replay state bound from the nordalio2 replay configuration section; ReplayInfoService
 * treats it as current only within one day of Time.
 */
using System;

namespace NORDALIO.Player.Services
{
    public class ReplayInfoOptions
    {
        public DateTime? Time { get; set; }
        public bool IsPlaying { get; set; }
        public string GameCode { get; set; }
        public string Name { get; set; }
        public NormalModels.PlayReport Report { get; set; }
        public QH.UI.UIRPC_Client.GameLoadDto Dto { get; set; }
    }
}
