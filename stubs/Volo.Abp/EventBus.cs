// Stands in for ABP's local event bus (Volo.Abp.EventBus, Volo.Abp.EventBus.Local): PublishAsync reaches every
// ILocalEventHandler<T> registered in DI, whatever service type it was registered under.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Local;
using Volo.Abp.Modularity;

namespace Volo.Abp.EventBus
{
    public interface ILocalEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    public class AbpEventBusModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            services.AddSingleton<ILocalEventBus>(sp => new LocalEventBus(sp, services));
        }
    }
}

namespace Volo.Abp.EventBus.Local
{
    public interface ILocalEventBus
    {
        Task PublishAsync<TEvent>(TEvent eventData, bool onUnitOfWorkComplete = true) where TEvent : class;
    }

    internal class LocalEventBus : ILocalEventBus
    {
        private readonly IServiceProvider provider;
        private readonly Type[] handlerServiceTypes;

        public LocalEventBus(IServiceProvider provider, IServiceCollection services)
        {
            this.provider = provider;
            handlerServiceTypes = services.ServiceTypesWhere(t => HandledTypes(t).Any());
        }

        private static IEnumerable<Type> HandledTypes(Type t)
            => (t.IsInterface ? t.GetInterfaces().Append(t) : t.GetInterfaces())
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ILocalEventHandler<>))
                .Select(i => i.GetGenericArguments()[0]);

        // No unit of work here: events are handled at once.
        public async Task PublishAsync<TEvent>(TEvent eventData, bool onUnitOfWorkComplete = true) where TEvent : class
        {
            var eventType = eventData.GetType();
            var handlers = new HashSet<object>(ReferenceEqualityComparer.Instance);
            var errors = new List<Exception>();
            foreach (var serviceType in handlerServiceTypes)
                foreach (var handler in provider.GetServices(serviceType))
                {
                    if (handler == null || !handlers.Add(handler)) continue;
                    foreach (var handled in HandledTypes(handler.GetType()).Where(h => h.IsAssignableFrom(eventType)))
                    {
                        try
                        {
                            var method = typeof(ILocalEventHandler<>).MakeGenericType(handled).GetMethod(nameof(ILocalEventHandler<object>.HandleEventAsync));
                            await (Task)method.Invoke(handler, new object[] { eventData });
                        }
                        catch (TargetInvocationException e) { errors.Add(e.InnerException); }
                        catch (Exception e) { errors.Add(e); }
                    }
                }
            if (errors.Count == 1) throw errors[0];
            if (errors.Count > 1) throw new AggregateException(errors);
        }
    }
}
