/*
 * Keeps a serial port named Name open at Baund and raises Recive with each chunk of bytes read
 * from it. InitComponent starts a background task that checks the port every five seconds and
 * rebuilds it through InitPort whenever it is closed, logging failures to the console in red.
 * SetPort replaces the SerialPort object on every rebuild, so the DataReceived handler is always
 * attached to a fresh port. Write passes data to the port only while it is open.
 */
namespace NORDALIO.Player.Services.HW
{
    using System;
    using System.Linq;
    using System.Threading;

    public class PortProcessor : IHardWareWriter
    {
        public event EventHandler<byte[]> Recive;

        public bool IsOpen
        {
            get
            {
                return port?.IsOpen ?? false;
            }
        }
        bool isInit = false;
        public void InitComponent()
        {
            if (isInit)
            {
                return;
            }
            isInit = true;

            // If the first InitPort succeeds, the port is open and the loop only sleeps. The
            // port-list check and the second InitPort run only when the port is still not open,
            // and any exception from opening lands in the catch with a five-second pause.
            new System.Threading.Tasks.Task(() =>
            {
                while (true)
                {
                    try
                    {

                        if (!IsOpen) InitPort();
                    
                        if (port.IsOpen)
                        {
                            Thread.Sleep(5000);
                            continue;
                        }


                        var ls =System.IO.Ports.SerialPort.GetPortNames();

                        // Names are compared ignoring case, so COM3 and com3 match.
                        if (!ls.Any(o => o.Equals(this.Name,StringComparison.OrdinalIgnoreCase)))
                        {
                            var color = Console.ForegroundColor;
                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.WriteLine("lose power port " + Name);
                            Console.ForegroundColor = color;
                            Thread.Sleep(5000);
                            continue;

                        }

                        InitPort();

                        Console.WriteLine($"port open success {port.PortName} {port.BaudRate}");
                    }
                    catch (Exception ex)
                    {
                        var color = Console.ForegroundColor;
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine("lose power port " + ex.Message);
                        Console.ForegroundColor = color;
                        Thread.Sleep(5000);
                    }
                }
            }).Start();
            

        }


        private void InitPort()
        {

            SetPort();
            
            port.DataReceived += (s, e) =>
            {
                try
                {
                    // Reads exactly what is buffered when the event fires, so one device message
                    // may arrive split across several Recive calls.
                    byte[] buffer = new byte[port.BytesToRead];
                    port.Read(buffer, 0, buffer.Length);
                    this.Recive?.Invoke(this, buffer);
                }
                catch
                {

                }
            };

            port.Open();
        }
        System.IO.Ports.SerialPort port;
        public string Name { get; set; }

        public int Baund { get; set; } = 9600;
        public int? ReceivedBytesThreshold { get; set; }

        public void Write(byte[] bytes, int offset, int count)
        {
            try
            {
                if (port?.IsOpen ?? false)
                    port.Write(bytes, offset, count);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Disposes the previous port before creating the new one. ReceivedBytesThreshold is
        /// applied only when set; otherwise SerialPort keeps its own default.
        /// </summary>
        private void SetPort()
        {
            //先释放端口
            port?.Dispose();

            port = new System.IO.Ports.SerialPort(Name,Baund);


            if (this.ReceivedBytesThreshold.HasValue)
            {
                this.port.ReceivedBytesThreshold = this.ReceivedBytesThreshold.Value;
            }
        }
    }
}
