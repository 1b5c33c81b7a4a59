/*
 * Handles each LoadingShowEvent on the local event bus by logging its message at warning level;
 * the handler has no await, so its task completes synchronously.
 */
using Microsoft.Extensions.Logging;

using Volo.Abp.EventBus;

namespace NORDALIO.Player._U3D
{

    public  class EncryptShow : ILocalEventHandler<LoadingShowEvent>
    {
        private readonly ILogger<EncryptShow> log;

        public EncryptShow(ILogger<EncryptShow> log)
        {
            this.log = log;
        }

        public async Task HandleEventAsync(LoadingShowEvent eventData)
        {
            log.LogWarning(eventData.Message);
        }
    }


  

}
