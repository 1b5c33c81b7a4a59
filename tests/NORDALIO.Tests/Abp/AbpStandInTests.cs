using Microsoft.Extensions.DependencyInjection;
using Quartz;
using Volo.Abp;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.BackgroundWorkers.Quartz;
using Volo.Abp.EventBus;
using Volo.Abp.EventBus.Local;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.Abp
{
    // Smoke test of the ABP stand-in: modules in dependency order, each once; the bus reaches handlers registered
    // under their own type; a worker nobody registered is created from DI and its Quartz job runs on it.
    public class AbpStandInTests
    {
        public static readonly List<string> Order = new();
        public static readonly TaskCompletionSource<ILocalEventBus> WorkerRan = new();

        public class Ping { public int N; }

        public class PingHandler : ILocalEventHandler<Ping>
        {
            public int Got;
            public Task HandleEventAsync(Ping e) { Got += e.N; return Task.CompletedTask; }
        }

        public class PingWorker : QuartzBackgroundWorkerBase
        {
            private readonly ILocalEventBus bus;
            public PingWorker(ILocalEventBus bus)
            {
                this.bus = bus;
                JobDetail = JobBuilder.Create<PingWorker>().Build();
                Trigger = TriggerBuilder.Create().StartNow().Build();
            }
            public override Task Execute(IJobExecutionContext context) { WorkerRan.TrySetResult(bus); return Task.CompletedTask; }
        }

        [DependsOn(typeof(AbpEventBusModule))]
        public class ModA : AbpModule
        {
            public override void ConfigureServices(ServiceConfigurationContext context)
            {
                Order.Add("A");
                context.Services.AddSingleton<PingHandler>();
                context.Services.AddSingleton<ILocalEventHandler<Ping>>(s => s.GetRequiredService<PingHandler>());
            }
        }

        [DependsOn(typeof(ModA), typeof(AbpBackgroundWorkersQuartzModule))]
        public class ModB : AbpModule
        {
            public override void ConfigureServices(ServiceConfigurationContext context) => Order.Add("B");
        }

        [DependsOn(typeof(ModB), typeof(ModA))]
        public class Root : AbpModule
        {
            public override void ConfigureServices(ServiceConfigurationContext context) => Order.Add("Root");
            public override async Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
            {
                await context.AddBackgroundWorkerAsync<PingWorker>();
            }
        }

        [Fact]
        public async Task Modules_bus_and_quartz_worker()
        {
            Order.Clear();
            using var app = AbpApplicationFactory.Create<Root>(o => o.ConfigurationBasePath = Path.GetTempPath());
            await app.InitializeAsync();
            Assert.Equal(new[] { "A", "B", "Root" }, Order);

            var bus = app.ServiceProvider.GetRequiredService<ILocalEventBus>();
            await bus.PublishAsync(new Ping { N = 2 });
            Assert.Equal(2, app.ServiceProvider.GetRequiredService<PingHandler>().Got);
            Assert.Same(bus, await WorkerRan.Task.WaitAsync(TimeSpan.FromSeconds(20)));
        }
    }
}
