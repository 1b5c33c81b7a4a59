using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.General.Domain;
using NORDALIO.Player._U3D;
using NORDALIO.Player.Services.Database;
using NORDALIO.Player.Services.Dog;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;

namespace NORDALIO.Tests.App
{
    // The licence check that StateService runs before anything else (DogModule's DogInit) on a store in a temporary folder.
    public class DogTests
    {
        [DependsOn(typeof(DogModule), typeof(DataBaseModule), typeof(AbpEventBusModule))]
        public class DogTestModule : AbpModule
        {
            public override void ConfigureServices(ServiceConfigurationContext context) => context.Services.AddSingleton<Shown>();
        }

        public class Shown : ILocalEventHandler<LoadingShowEvent>
        {
            public readonly List<string> Messages = new();
            public Task HandleEventAsync(LoadingShowEvent e) { Messages.Add(e.Message); return Task.CompletedTask; }
        }

        [Fact]
        public void Init_RefusesNoKeyAndAnotherMachinesKey()
        {
            var dir = Directory.CreateTempSubdirectory("nordalio-dog-").FullName;
            using (var app = TestApp.Start<DogTestModule>(("nordalio2:db", Path.Combine(dir, "nordalio.db"))))
            {
                var dog = app.ServiceProvider.GetRequiredService<DogInit>();
                Assert.Equal("auth failt", Assert.Throws<Exception>(dog.Init).Message);

                // a key as the machine code helper encodes one (硬盘0|C盘卷号|网卡), for a made-up other machine
                // (off Windows this machine's code cannot be read (WMI, registry): the check refuses before comparing)
                var key = typeof(NORDALIOMachineCodeHelper).GetMethod("EncSN", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { "OTHER-DISK-0_FW1_Disk|1A2B3C4D|{00000000-0000-0000-0000-000000000001}" });
                app.ServiceProvider.GetRequiredService<DBHelper>().SetVal("加密SN", key);
                Assert.Equal("auth failt", Assert.Throws<Exception>(dog.Init).Message);
                Assert.Equal(new[] { "auth failt", "auth failt" }, app.ServiceProvider.GetRequiredService<Shown>().Messages);
            }
            Directory.Delete(dir, true);
        }
    }
}
