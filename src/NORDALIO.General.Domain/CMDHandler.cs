/*
 * Runs a shell command inside cmd and passes each line it prints to a handler. CMDHandler starts
 * cmd, writes the command to its standard input and forwards output lines to Handler.
 * RegexCMDHandler matches each non-null line against R and calls a success or failure hook.
 * PingHandler turns ping replies into latency fields and restarts the process after it exits.
 * ReadComputerInfo turns typeperf samples into processor and memory values.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace NORDALIO.General.Domain
{
    public abstract class CMDHandler
    {
        public Process p;

        protected string cmdArg;

        /// <summary>
        /// Set by Start and cleared by Close, so calling Start on a running handler returns at
        /// once.
        /// </summary>
        protected bool isStart = false;
        protected abstract string DefaultArg { get; }

        protected abstract void Handler(string e);
        public void Close()
        {
            if (p != null)
            {
                if (!p.HasExited) p.Kill(true);//连同 cmd 启动的 ping/typeperf 一起结束
                p.Dispose();
                p = null;
            }
            isStart = false;//Close 后可以再 Start
        }

        ~CMDHandler()
        {
            Close();
        }

        /// <summary>
        /// A null or empty arg falls back to DefaultArg. pf runs after the output handler is
        /// attached but before the process starts, so it can still change StartInfo. The command is
        /// typed into standard input, which is never closed here, so cmd keeps waiting for more
        /// input until it is killed.
        /// </summary>
        public virtual void Start(string arg = null, Action<Process> pf = null)
        {
            if (isStart) return;
            isStart = true;

            cmdArg = arg;
            if (string.IsNullOrEmpty(cmdArg)) cmdArg = DefaultArg;

            p = new Process
            {
                StartInfo =
                {
                    FileName = "cmd",
                    RedirectStandardInput = true,	//重定向标准输入
					RedirectStandardOutput = true,	//重定向标准输出
					RedirectStandardError = true,	//重定向错误输出
                }
            };
            p.OutputDataReceived += P_OutputDataReceived;
            if (pf != null)
                pf.Invoke(p);
            p.Start();
            p.BeginOutputReadLine();
            p.StandardInput.WriteLine(cmdArg);
        }

        private void P_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            Handler(e.Data);
        }
    }
    public abstract class RegexCMDHandler : CMDHandler
    {

        protected abstract Regex R { get; }

        protected abstract void HandlerSuccess(Match m);

        protected override void Handler(string e)
        {
            // Null arrives once output closes and is dropped without calling either hook.
            if(e != null)
            {
                var m = R.Match(e);
                if (m.Success)
                    HandlerSuccess(m);
                else
                    HandlerFail(m);
            }
        }

        protected virtual void HandlerFail(Match m){ }
    }
    //ping www.qq.com -t
    //^.+: .+=(\d+) .+=(\d+)ms TTL=(\d+)$
    public class PingHandler : RegexCMDHandler
    {
        ~PingHandler()
        {
            Console.WriteLine("OK");
            Close();
        }

        private Regex erro = new Regex(@"^Ping 请求找不到主机 .+。请检查该名称，然后重试。$");
        protected override Regex R { get; } = new Regex(@"^.+: .+=(\d+) .+=(\d+)ms TTL=(\d+)$", RegexOptions.IgnoreCase);
        public int ByteCount { get; protected set; }
        public bool Internet { get; protected set; }
        public int TimeMS { get; protected set; }
        public int TTL { get; protected set; }

        protected override string DefaultArg { get { return "ping www.qq.com -t"; } }

        /// <summary>
        /// A background task waits for the process to exit, pauses 5 seconds and runs the same
        /// command again. It calls base.Start, not this override, so no second watcher is created.
        /// If Close or another restart replaced p during the pause, the task stops.
        /// </summary>
        public override void Start(string arg = null, Action<Process> pf = null)
        {
            base.Start(arg, pf);
            new System.Threading.Tasks.Task(() =>
            {
                var cp = p;
                while (cp != null)
                {
                    cp.WaitForExit();
                    System.Threading.Thread.Sleep(5000);
                    if (p != cp) return;//已 Close: 不再重启
                    Close();
                    isStart = false;
                    base.Start(arg, pf);
                    cp = p;
                }
            }).Start();
        }

        protected override void Handler(string e)
        {
            if (string.IsNullOrEmpty(e)) return;
            // Killing p makes the watcher's WaitForExit return, so the command is retried after
            // the 5-second pause.
            if (erro.IsMatch(e))
                p.Kill();

            base.Handler(e);
        }

        /// <summary>
        /// Any non-empty line that R does not match sets Internet false until the next matching
        /// line.
        /// </summary>
        protected override void HandlerFail(Match m)
        {
            Internet = false;
        }

        protected override void HandlerSuccess(Match m)
        {
            // Example: a line such as 'x: bytes=32 time=15ms TTL=55' gives ByteCount 32, TimeMS 15
            // and TTL 55. The fields change only after all three parse, so a failed parse keeps
            // the previous values.
            if (m.Groups.Count < 4) return;
            int bytecount, timems, ttl;
            if (!int.TryParse(m.Groups[1].Value, out bytecount)) return;
            if (!int.TryParse(m.Groups[2].Value, out timems)) return;
            if (!int.TryParse(m.Groups[3].Value, out ttl)) return;
            ByteCount = bytecount;
            TimeMS = timems;
            TTL = ttl;
            Internet = true;
        }
    }
    //typeperf "processor(_total)\% processor time" "Memory\Available MBytes"
    //^"(.+)","(\d+(\.\d+)?)","(\d+(\.\d+)?)"$
    public class ReadComputerInfo : RegexCMDHandler
    {
        protected override string DefaultArg { get { return "typeperf \"processor(_total)\\% processor time\" \"Memory\\Available MBytes\""; } }
        protected override Regex R { get; } = new Regex(@"^""(.+)"",""(\d+(\.\d+)?)"",""(\d+(\.\d+)?)""$");
        public double CurrentPercentage { get; protected set; }
        public double MemoryMBLeft { get; protected set; }

        protected override void HandlerSuccess(Match m)
        {
            // Example: "t","12.5","2048.000000" puts 12.5 in group 2 and 2048.000000 in group 4.
            // That gives CurrentPercentage 12.5 and MemoryMBLeft 2048. Groups 3 and 5 hold only
            // the optional fractions.
            if(m.Groups.Count <3)return ;
            if (double.TryParse(m.Groups[2].ToString(),out var cp))
                CurrentPercentage = cp;
            if (double.TryParse(m.Groups[4].ToString(),out var ml))
                MemoryMBLeft = ml;
        }
    }

}
