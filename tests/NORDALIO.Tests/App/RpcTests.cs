using Newtonsoft.Json.Linq;
using NORDALIO.General.Application.RPC;
using NORDALIO.General.Share;

namespace NORDALIO.Tests.App
{
    // The RPC client that the player's links (Unity UI, card service, updater) are made of, called from many threads at once.
    public class RpcTests
    {
        public interface IEcho { int Echo_T10000(int x); }

        // The other end: answers each call with its argument, on another thread, as RPC_UDP's receive loop does.
        class EchoPeer : IRPCWriterReader
        {
            public event EventHandler<string> Recive;
            public void Write(string str)
            {
                var call = JObject.Parse(str);
                var reply = new JObject { ["index"] = call["index"], ["success"] = true, ["result"] = call["args"][0].ToString() };
                Task.Run(() => Recive?.Invoke(this, reply.ToString()));
            }
        }

        [Fact]
        public void Calls_from_many_threads_each_get_their_own_reply()
        {
            var echo = new RPCUtil2().CreatClient<IEcho>(new EchoPeer());
            var wrong = 0;
            Parallel.For(0, 4000, new ParallelOptions { MaxDegreeOfParallelism = 8 }, i => { if (echo.Echo_T10000(i) != i) Interlocked.Increment(ref wrong); });
            Assert.Equal(0, wrong);
        }
    }
}
