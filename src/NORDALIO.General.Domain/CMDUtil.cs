/*
 * Runs one command line in a new cmd process without waiting for it, and disposes the process when
 * it exits.
 */
using System.Diagnostics;

namespace NORDALIO.General.Domain
{

    public class CMDUtil
    {
        public static void RunCMD(string arg)
        {
            Process p = new Process
            {
                StartInfo =
                {
                    FileName = "cmd",
                    RedirectStandardInput = true,	//重定向标准输入
					RedirectStandardOutput = true,	//重定向标准输出
					RedirectStandardError = true,	//重定向错误输出
                }
            };
            p.EnableRaisingEvents = true;
            p.Exited += (s, e) => p.Dispose();
            p.Start();
            // Output is read with no handler attached, so it is consumed and dropped.
            p.BeginOutputReadLine();
            p.StandardInput.WriteLine(arg);
            p.StandardInput.Close();//输入结束: cmd 执行完即退出
        }
    }
}
