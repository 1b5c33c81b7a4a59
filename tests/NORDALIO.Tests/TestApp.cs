using Microsoft.Extensions.Configuration;
using Volo.Abp;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests
{
    public static class TestApp
    {
        // The player's application on a test module, initialised, its settings (app.json keys) in memory.
        public static AbpApplication Start<TModule>(params (string Key, string Value)[] settings) where TModule : AbpModule
        {
            var app = AbpApplicationFactory.Create<TModule>(o => o.Configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(settings.Select(s => KeyValuePair.Create(s.Key, s.Value))).Build());
            app.Initialize();
            return app;
        }

        // Polls cond until it holds or ms have passed; its last value.
        public static bool Wait(Func<bool> cond, int ms = 5000)
        {
            for (var end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(20))
                if (cond()) return true;
            return cond();
        }
    }
}
