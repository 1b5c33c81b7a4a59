/*
 * ABP module that registers EmailWorker as a background worker once the application has
 * initialized.
 */
using Volo.Abp;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.EMail
{
    public class EmailModule: AbpModule
    {
        public async override Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
        {
            await context.AddBackgroundWorkerAsync<EmailWorker>();
        }
    }
}
