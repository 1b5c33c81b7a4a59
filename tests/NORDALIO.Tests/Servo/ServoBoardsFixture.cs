using System.Collections.Concurrent;
using AlvaLix;
using ServoAdpater;
using ServoBoards;

namespace NORDALIO.Tests.Servo
{
    /// <summary>Two stand-in boards on 127.0.0.11/12 and one MotionController (made as ServoHelper makes it) that found them.</summary>
    public sealed class ServoBoardsFixture : IDisposable
    {
        public BoardHost Host { get; }
        public IServoController Servo { get; }
        public ConcurrentDictionary<string, ModelInfo> Models { get; } = new();
        public ConcurrentQueue<ServoInfo> Alarms { get; } = new();
        public ConcurrentQueue<ServoInfo> Inputs { get; } = new();
        readonly string root = Path.Combine(Path.GetTempPath(), "servoboards-" + Guid.NewGuid().ToString("N"));

        public ServoBoardsFixture()
        {
            ServoBoards.Board.Log = _ => { };
            Host = new BoardHost("127.0.0.1", root, ("127.0.0.11", "BoardA"), ("127.0.0.12", "BoardB"));
            Cls_SocketUDP.BroadcastIP = "127.0.0.1";
            Servo = ((IServoController)null).CreatHCInstance();
            Servo.ModelStateChanged += m => { if (m.IsOnline) Models[m.Name] = m; };
            Servo.Alarm += a => Alarms.Enqueue(a);
            Servo.DIChanged += d => Inputs.Enqueue(d);
            Servo.Start(28000);
            TestApp.Wait(() => Models.Count == 2 && MotionController.myLOTList.Count == 2);
        }

        public void Dispose()
        {
            ((MotionController)Servo).sockUDp.CloseAtime();
            Host.Dispose();
            Directory.Delete(root, true);
        }
    }

    [CollectionDefinition("Servo boards")]
    public class ServoBoardsCollection : ICollectionFixture<ServoBoardsFixture> { }
}
