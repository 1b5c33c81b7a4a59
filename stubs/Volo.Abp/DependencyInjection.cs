// Stands in for ABP's Volo.Abp.DependencyInjection: finding services in the service collection by what they implement
// (used by the event bus for the handlers and by the Quartz module for the workers).
using Microsoft.Extensions.DependencyInjection;

namespace Volo.Abp.DependencyInjection
{
    internal static class ServiceCollectionScan
    {
        // Service types whose implementation (type, instance, or the service type itself for a factory) matches.
        public static Type[] ServiceTypesWhere(this IServiceCollection services, Func<Type, bool> implementationMatches)
            => services.Where(d => !d.ServiceType.IsGenericTypeDefinition)
                .Where(d => implementationMatches(d.ImplementationType ?? d.ImplementationInstance?.GetType() ?? d.ServiceType))
                .Select(d => d.ServiceType).Distinct().ToArray();
    }

    // Names another service type that the class stands for. Only a mark here: the stand-in's DI does not read it
    // (ReadyPlayStates, which carries it, is registered by hand).
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ServiceAliasAttribute : Attribute
    {
        public Type Type { get; }

        public ServiceAliasAttribute(Type type) => Type = type;
    }
}
