// Stands in for ABP's module system (Volo.Abp.Modularity): AbpModule, [DependsOn], ServiceConfigurationContext.
using Microsoft.Extensions.DependencyInjection;

namespace Volo.Abp.Modularity
{
    public abstract class AbpModule
    {
        internal ServiceConfigurationContext ServiceConfigurationContext { get; set; }

        public virtual void ConfigureServices(ServiceConfigurationContext context) { }

        public virtual Task OnPreApplicationInitializationAsync(ApplicationInitializationContext context) => Task.CompletedTask;

        public virtual void OnApplicationInitialization(ApplicationInitializationContext context) { }

        public virtual Task OnApplicationInitializationAsync(ApplicationInitializationContext context)
        {
            OnApplicationInitialization(context);
            return Task.CompletedTask;
        }

        protected void Configure<TOptions>(Action<TOptions> configureOptions) where TOptions : class
            => ServiceConfigurationContext.Services.Configure(configureOptions);

        // The module and all it depends on, dependencies first, each once.
        internal static List<Type> FindModules(Type startupModule)
        {
            var list = new List<Type>();
            Visit(startupModule, list, new HashSet<Type>());
            return list;
        }

        private static void Visit(Type module, List<Type> list, HashSet<Type> seen)
        {
            if (!seen.Add(module)) return;
            foreach (DependsOnAttribute a in module.GetCustomAttributes(typeof(DependsOnAttribute), true))
                foreach (var d in a.DependedTypes) Visit(d, list, seen);
            list.Add(module);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependsOnAttribute : Attribute
    {
        public Type[] DependedTypes { get; }

        public DependsOnAttribute(params Type[] dependedTypes) => DependedTypes = dependedTypes ?? Type.EmptyTypes;
    }

    public class ServiceConfigurationContext
    {
        public IServiceCollection Services { get; }

        public ServiceConfigurationContext(IServiceCollection services) => Services = services;
    }
}
