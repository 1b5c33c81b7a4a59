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
}
