using System.Runtime.CompilerServices;

namespace NORDALIO.Tests;

static class TestSetup
{
    // HWRPC, its button/knob controllers, PortProcessor, ShadowCtrlPKG and the RPC receivers each park a pool thread for good:
    // with every test class of the run in one process, the pool must not make them wait for new threads.
    [ModuleInitializer]
    internal static void Init() => ThreadPool.SetMinThreads(128, 128);
}
