// Example of the motion-seat library: finds the servo boards, homes, moves an axis, uploads and plays a motion file,
// and prints what comes back. Start the boards first (stubs/ServoBoards). Discovery goes to ALVALIX_BROADCAST_IP, here 127.0.0.1 unless set.
using System.Collections.Concurrent;
using AlvaLix;
using ServoAdpater;

Cls_SocketUDP.BroadcastIP ??= "127.0.0.1";
IServoController servo = ((IServoController)null).CreatHCInstance();
var models = new ConcurrentDictionary<string, ModelInfo>();
servo.ModelStateChanged += m =>
{
    Console.WriteLine($"model {m.Name} ({m.Ip}) online={m.IsOnline} axes={m.Servos?.Count}");
    if (m.IsOnline) models[m.Name] = m;
};
servo.Alarm += s => Console.WriteLine($"alarm {s.ModelName} axis {s.Number}: {(s.IsErro ? s.ErroInfo : "cleared")}");
servo.DIChanged += s => Console.WriteLine($"DI {s.ModelName}: {string.Concat(s.DOStates.Select(b => b ? '1' : '0'))}");
servo.Origined += ax => Console.WriteLine($"axis {ax} homed");

servo.Start(28000);
for (int i = 0; i < 100 && models.Count < 2; i++) Thread.Sleep(100);
if (models.IsEmpty) { Console.WriteLine("no board found"); return 1; }
string first = models.Keys.Order().First();
Console.WriteLine($"found: {string.Join(", ", models.Keys.Order())}");

servo.WaitOrigin(first, 0.5, TimeSpan.FromSeconds(5), 1, 2);
Console.WriteLine($"{first} homed: axis 1 {servo.CheckOriginOver(first, 1)}, axis 2 {servo.CheckOriginOver(first, 2)}");

servo.ActionAx(1, 50, 0.5);
Thread.Sleep(300);
Console.WriteLine($"axis 1 at {servo.GetPosition(1, first):0.#} (sent 50)");

string json = """
{"Actions":{"1":[{"Time":0,"Value":-100},{"Time":500,"Value":100},{"Time":1000,"Value":0}],
            "2":[{"Time":0,"Value":0},{"Time":1000,"Value":-50}]},
 "Effects":{"1":[{"Time":0,"Index":0,"Value":false},{"Time":500,"Index":1,"Value":true},{"Time":1000,"Index":1,"Value":false}],
            "2":[{"Time":0,"Index":0,"Value":false}]}}
""";
servo.SendFileStrToAllModel("demo", json);
Console.WriteLine($"demo on the boards: {servo.CheckFile("demo")}, length {servo.GetFileTime("demo").TotalMilliseconds} ms");
servo.StartAction("demo");
for (int t = 0; t <= 1250; t += 250)
{
    Console.WriteLine($"t={t,4} ms  axis 1 {servo.GetPosition(1, first),6:0.#}  axis 2 {servo.GetPosition(2, first),6:0.#}");
    Thread.Sleep(250);
}
servo.StopAllActionFile();
return 0;
