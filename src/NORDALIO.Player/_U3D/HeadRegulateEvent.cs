/*
 * Declares a public class with no fields, methods, constructor or base type beyond object, so its
 * instances carry no data and do nothing; only the type itself can matter to code that names it.
 */
using Volo.Abp;
using Volo.Abp.ObjectMapping;

using NORDALIO.RPC;
using NORDALIO.General.Domain;
using NORDALIO.Player;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.HW;
using NORDALIO.Player.QH.Worker;
using NORDALIO.Player.Services.Lan;
using NORDALIO.Player.Services.Options;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.PayMent;
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Utils;
using Microsoft.Extensions.Logging;

namespace NORDALIO.Player._U3D
{
    public class HeadRegulateEvent
    {
    }
}
