// Stands in for ABP's object mapping over AutoMapper (Volo.Abp.ObjectMapping, Volo.Abp.AutoMapper).
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        internal List<Assembly> Assemblies { get; } = new();

        // Adds the AutoMapper Profiles of TModule's assembly (the player asks for no validation).
        public void AddMaps<TModule>(bool validate = false) => Assemblies.Add(typeof(TModule).Assembly);
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<IObjectMapper, AutoMapperObjectMapper>();
        }
    }

    internal class AutoMapperObjectMapper : IObjectMapper
    {
        private readonly IMapper mapper;

        public AutoMapperObjectMapper(IOptions<AbpAutoMapperOptions> options)
        {
            mapper = new MapperConfiguration(c => c.AddMaps(options.Value.Assemblies)).CreateMapper();
        }

        public TDestination Map<TSource, TDestination>(TSource source) => mapper.Map<TSource, TDestination>(source);

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination) => mapper.Map(source, destination);
    }

    public static class AutoMapperExpressionExtensions
    {
        public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination, TMember>(
            this IMappingExpression<TSource, TDestination> mappingExpression, Expression<Func<TDestination, TMember>> destinationMember)
            => mappingExpression.ForMember(destinationMember, o => o.Ignore());
    }
}

namespace Volo.Abp.Autofac
{
    // The stand-in keeps Microsoft's container: nothing to switch.
    public class AbpAutofacModule : AbpModule { }
}
