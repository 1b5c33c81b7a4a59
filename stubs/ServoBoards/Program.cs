// Stands in for the "1297" Ethernet servo/IO boards (see BoardHost.cs, Board.cs): starts the boards and takes commands on stdin.
// Usage: ServoBoards [--discovery 127.0.0.1] [--root DIR] [IP:NAME ...]   (default 127.0.0.11:BoardA 127.0.0.12:BoardB)
// stdin: "alarm NAME AXIS CODE" raises an alarm, "di NAME VALUE" sets the inputs (0-255), "quit" ends.
using ServoBoards;

string discovery = "127.0.0.1", root = Path.Combine(Path.GetTempPath(), "servoboards");
var boards = new List<(string, string)>();
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--discovery") discovery = args[++i];
    else if (args[i] == "--root") root = args[++i];
    else boards.Add((args[i].Split(':')[0], args[i].Split(':')[1]));
}
if (boards.Count == 0) boards.AddRange(new[] { ("127.0.0.11", "BoardA"), ("127.0.0.12", "BoardB") });

using var host = new BoardHost(discovery, root, boards.ToArray());
Console.WriteLine("ready");
while (true)
{
    var line = Console.ReadLine();
    if (line == null) { Thread.Sleep(Timeout.Infinite); }
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    if (w[0] == "quit") break;
    var board = w.Length > 1 ? host.Boards.FirstOrDefault(b => b.Name == w[1]) : null;
    if (board == null) { Console.WriteLine("unknown board"); continue; }
    if (w[0] == "alarm" && w.Length == 4) board.RaiseAlarm(int.Parse(w[2]), byte.Parse(w[3]));
    else if (w[0] == "di" && w.Length == 3) board.DI = byte.Parse(w[2]);
    else Console.WriteLine("commands: alarm NAME AXIS CODE | di NAME VALUE | quit");
}
