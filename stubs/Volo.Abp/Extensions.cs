// Stands in for ABP's small extension methods that the project calls (AbpLoggerExtensions, AbpStringExtensions).
namespace Microsoft.Extensions.Logging
{
    public static class AbpLoggerExtensions
    {
        public static void LogException(this ILogger logger, Exception ex) => logger.LogError(ex, ex.Message);
    }
}

namespace System
{
    public static class AbpStringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string str) => string.IsNullOrWhiteSpace(str);
    }
}
