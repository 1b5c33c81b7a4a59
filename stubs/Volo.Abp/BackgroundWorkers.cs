// Stands in for ABP's background workers on Quartz (Volo.Abp.BackgroundWorkers, Volo.Abp.BackgroundWorkers.Quartz):
// each worker's JobDetail/Trigger is scheduled on a Quartz scheduler, and the job runs on the worker instance itself.
using System.Collections.Concurrent;
using System.Collections.Specialized;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.BackgroundWorkers
{
    public static class ApplicationInitializationContextExtensions
    {
        // The worker comes from DI, or is created from DI when no module registered it.
        public static Task AddBackgroundWorkerAsync<TWorker>(this ApplicationInitializationContext context) where TWorker : QuartzBackgroundWorkerBase
        {
            var worker = context.ServiceProvider.GetService<TWorker>() ?? ActivatorUtilities.CreateInstance<TWorker>(context.ServiceProvider);
            return context.ServiceProvider.GetRequiredService<QuartzWorkerManager>().AddAsync(worker);
        }
    }
}

namespace Volo.Abp.BackgroundWorkers.Quartz
{
    public abstract class QuartzBackgroundWorkerBase : IJob
    {
        public IJobDetail JobDetail { get; set; }
        public ITrigger Trigger { get; set; }

        public abstract Task Execute(IJobExecutionContext context);
    }

    public class AbpBackgroundWorkerQuartzOptions
    {
        // When on, every QuartzBackgroundWorkerBase registered in DI is started with the application.
        public bool IsAutoRegisterEnabled { get; set; } = true;
    }

    public class AbpBackgroundWorkersQuartzModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            services.AddSingleton<QuartzWorkerManager>();
            services.AddSingleton(sp => new RegisteredWorkers(services.ServiceTypesWhere(t => typeof(QuartzBackgroundWorkerBase).IsAssignableFrom(t))));
        }

        public override async Task OnPreApplicationInitializationAsync(ApplicationInitializationContext context)
        {
            if (!context.ServiceProvider.GetRequiredService<IOptions<AbpBackgroundWorkerQuartzOptions>>().Value.IsAutoRegisterEnabled) return;
            var manager = context.ServiceProvider.GetRequiredService<QuartzWorkerManager>();
            foreach (var type in context.ServiceProvider.GetRequiredService<RegisteredWorkers>().Types)
                await manager.AddAsync((QuartzBackgroundWorkerBase)context.ServiceProvider.GetRequiredService(type));
        }
    }

    internal record RegisteredWorkers(Type[] Types);

    internal class QuartzWorkerManager : IJobFactory, IDisposable
    {
        private readonly ConcurrentDictionary<JobKey, IJob> jobs = new();
        private readonly SemaphoreSlim gate = new(1, 1);
        private IScheduler scheduler;

        public async Task AddAsync(QuartzBackgroundWorkerBase worker)
        {
            await gate.WaitAsync();
            try
            {
                if (scheduler == null)
                {
                    var props = new NameValueCollection { ["quartz.scheduler.instanceName"] = "abp-" + Guid.NewGuid().ToString("N") };
                    scheduler = await new StdSchedulerFactory(props).GetScheduler();
                    scheduler.JobFactory = this;
                    await scheduler.Start();
                }
            }
            finally { gate.Release(); }
            if (!jobs.TryAdd(worker.JobDetail.Key, worker)) return;
            await scheduler.ScheduleJob(worker.JobDetail, worker.Trigger);
        }

        public IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler) => jobs[bundle.JobDetail.Key];

        public void ReturnJob(IJob job) { }

        public void Dispose() => scheduler?.Shutdown(false).GetAwaiter().GetResult();
    }
}
