/*
 * Holds one optional address string as an event payload.
 */
using System.Windows;

namespace NORDALIO.Player.Services.EMail
{
    public class EMalSendEvent
    {
        public string? address { get; set; }
    }
}
