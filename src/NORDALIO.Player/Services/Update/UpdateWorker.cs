/*
 * Starts the update RPC endpoint. Init builds a UDP transport on ports 10002 and 10003, exposes
 * the singleton UpdateService as the IRPC_Update server, and calls GetVer only when SetUpdateExe
 * returns true. Any exception is logged with an empty message and not rethrown, so startup
 * continues.
 */
using System;


using Microsoft.Extensions.Logging;

using NORDALIO.General.Share;


namespace NORDALIO.Player.Services.Update
{
    public class UpdateWorker
    {
        private readonly IRPCUtil service_Util;
        private  readonly UpdateService rpc;
        private readonly ILogger<UpdateWorker> log;

        public UpdateWorker(IRPCUtil service_util, UpdateService Service_RPC,ILogger<UpdateWorker> log)
        {
            service_Util = service_util;
            this.rpc = Service_RPC;
            this.log = log;
        }

        public void Init()
        {
            try
            {
                var rpcsImpl = new General.Application.RPC.RPC_UDP(10002, 10003);
                service_Util.CreatServer<IRPC_Update>(rpcsImpl, () => rpc);
                if (rpc.SetUpdateExe())
                {
                    rpc.GetVer();
                }
            }
            catch (Exception ex)
            {
                log.LogError(ex, "");
            }
        }
    }
}
