// Stands in for the seat machines M16K…M16(K+N-1) (the programs on the seats): N seats in this process.
//   dotnet run --project stubs/Seats -- [--seats N] [--first K] [--ip A.B.C.D] [--search ADDR:PORT] [--film SECONDS] [--tick MS]
// --ip is seat K's own address, the next seats take the next addresses (on one machine: 127.0.0.11, 127.0.0.12, ...);
// --search is where they look for the host (default the multicast group 239.1.1.1:11001).
using System.Net;
using NORDALIO.Stubs.Seats;

int n = 1, first = 1, film = 10, tick = 1000;
var ip = IPAddress.Any;
var search = IPEndPoint.Parse("239.1.1.1:11001");
for (int i = 0; i + 1 < args.Length; i += 2)
{
    var v = args[i + 1];
    switch (args[i])
    {
        case "--seats": n = int.Parse(v); break;
        case "--first": first = int.Parse(v); break;
        case "--ip": ip = IPAddress.Parse(v); break;
        case "--search": search = IPEndPoint.Parse(v); break;
        case "--film": film = int.Parse(v); break;
        case "--tick": tick = int.Parse(v); break;
        default: Console.Error.WriteLine($"unknown option {args[i]}"); return 2;
    }
}
var seats = new List<Seat>();
for (int j = 0; j < n; j++)
{
    var b = ip.GetAddressBytes();
    if (!ip.Equals(IPAddress.Any)) b[3] += (byte)j;
    var seat = new Seat($"M16{first + j}", new IPAddress(b), search) { FilmLength = TimeSpan.FromSeconds(film), Tick = TimeSpan.FromMilliseconds(tick) };
    seat.Log += m => Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {seat.Name}: {m}");
    seat.Start();
    seats.Add(seat);
}
Console.WriteLine($"{n} seat(s) searching for the host at {search}; Ctrl+C stops.");
var done = new ManualResetEventSlim();
Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
done.Wait();
seats.ForEach(o => o.Dispose());
return 0;
