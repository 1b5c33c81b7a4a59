// Stands in for ABP's application (Volo.Abp): the factory that loads the modules, the application, its initialisation context,
// and IServiceCollection.GetConfiguration().
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Volo.Abp.Modularity;

namespace Volo.Abp
{
    public class AbpApplicationCreationOptions
    {
        // The file ConfigEventHandler / ConfigFileHelper write the settings to; read relative to the current folder.
        public const string ConfigurationFile = @"D:\Config\NORDALIO\app.json";

        public IServiceCollection Services { get; }

        // Used as the application's IConfiguration when set; otherwise it is built from ConfigurationFile.
        public IConfiguration Configuration { get; set; }

        public AbpApplicationCreationOptions(IServiceCollection services) => Services = services;
    }

    public static class AbpApplicationFactory
    {
        public static AbpApplication Create<TStartupModule>(Action<AbpApplicationCreationOptions> optionsAction = null) where TStartupModule : AbpModule
            => new AbpApplication(typeof(TStartupModule), optionsAction);
    }

    public class AbpApplication : IDisposable
    {
        private readonly IDisposable ownConfiguration;

        private IServiceCollection Services { get; }
        private IReadOnlyList<AbpModule> Modules { get; }
        public IServiceProvider ServiceProvider { get; private set; }

        internal AbpApplication(Type startupModule, Action<AbpApplicationCreationOptions> optionsAction)
        {
            Services = new ServiceCollection();
            var options = new AbpApplicationCreationOptions(Services);
            optionsAction?.Invoke(options);
            var configuration = options.Configuration;
            if (configuration == null)
            {
                var root = new ConfigurationBuilder()
                    .AddJsonFile(Path.Combine(Directory.GetCurrentDirectory(), AbpApplicationCreationOptions.ConfigurationFile), optional: true, reloadOnChange: true)
                    .Build();
                ownConfiguration = root as IDisposable;
                configuration = root;
            }
            Services.AddSingleton<IConfiguration>(configuration);
            Services.AddOptions();
            Services.AddLogging(b => b.AddConsole());

            Modules = AbpModule.FindModules(startupModule).Select(t => (AbpModule)Activator.CreateInstance(t, true)).ToList();
            var context = new ServiceConfigurationContext(Services);
            foreach (var module in Modules)
            {
                module.ServiceConfigurationContext = context;
                module.ConfigureServices(context);
            }
        }

        public void Initialize() => InitializeAsync().GetAwaiter().GetResult();

        public async Task InitializeAsync()
        {
            ServiceProvider = Services.BuildServiceProvider();
            var context = new ApplicationInitializationContext(ServiceProvider);
            foreach (var module in Modules) await module.OnPreApplicationInitializationAsync(context);
            foreach (var module in Modules) await module.OnApplicationInitializationAsync(context);
        }

        public Task ShutdownAsync()
        {
            Dispose();
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            (ServiceProvider as IDisposable)?.Dispose();
            ServiceProvider = null;
            ownConfiguration?.Dispose();
        }
    }

    public class ApplicationInitializationContext
    {
        public IServiceProvider ServiceProvider { get; }

        public ApplicationInitializationContext(IServiceProvider serviceProvider) => ServiceProvider = serviceProvider;
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionConfigurationExtensions
    {
        public static IConfiguration GetConfiguration(this IServiceCollection services)
            => (IConfiguration)services.Last(d => d.ServiceType == typeof(IConfiguration)).ImplementationInstance;
    }
}
