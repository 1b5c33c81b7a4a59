/*
 * Binds the shared network initialization base to the loop test's receive server, passing host and
 * server through unchanged; LoopTestFSM calls its Init during startup.
 */
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;

using Dapper.Contrib.Extensions;

using Microsoft.Extensions.Logging;

using NPOI.Util;

using Quartz;

using System.Reflection.Metadata;
using System.Windows;

namespace NORDALIO.Player.LoopTest
{
    public class LoopTestNetInit : NetInitBase<LoopTestNetReciveServer>
    {

        public LoopTestNetInit(Host host, LoopTestNetReciveServer server) : base(host, server)
        {
        }

    }
}
