/*
 * ABP module that registers one EmailWorker2 singleton under two interfaces and adds it as a
 * background worker when the application initializes.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.Modularity;

namespace NORDALIO.Player.Services.EMail;

public class EmailModule2 : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddSingleton<EmailWorker2>();
        // Both interface registrations resolve the concrete singleton, so IEmailWorker and
        // IEmailWorker2 callers share one EmailWorker2 instance.
        context.Services.AddSingleton<IEmailWorker>((s) => s.GetRequiredService<EmailWorker2>());
        context.Services.AddSingleton<IEmailWorker2>((s) => s.GetRequiredService<EmailWorker2>());

    }

    public override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
    {
        await context.AddBackgroundWorkerAsync<EmailWorker2>();
    }
}
