/*
 * Console host that links RPC payment requests to the MDB hardware handler. It first exits if
 * another process with the same name is running. A start request scales the amount to an integer
 * and calls PayStart. PayStart's callback reports completion through rpc.sender.ServerPayOver, and
 * a stop request calls PayCancle. Main then blocks forever so the handlers stay live.
 */
using MDBHW.V1;
using MDBService;
using System;
using System.Diagnostics;
using System.Threading;

namespace MDBService
{
    class Program
    {
        static void Main(string[] args)
        {
            Process proc = RunningInstance();
            if (proc != null)
            {
                Console.WriteLine("本程序请勿重复打开。。。");
                Console.ReadLine();
                return;
            }

            hw.ControlHandler.debug = true;
            rpc.receiver.StartPayEvent += (s, e) =>
            {
                Console.WriteLine("【服务】===》本次消费金额"+e);

                // The cast truncates toward zero: 12.345 becomes 1234.5, stored as 1234.
                var money = (int)(e*100);

                hw.PayStart(money, (m) =>
                {

                    rpc.sender.ServerPayOver();
                    
                }, 30);

    
            };

            rpc.receiver.StopPayEvent += (s, e) =>
            {
                hw.PayCancle();
            };

            hw.CardActions.OnPaySuccess += (s, e) =>
            {

               Console.WriteLine("【Payment~~~~~】"+ e);
            };

            hw.OnDispense += Hw_OnDispense;

            hw.JsonCallBack("x");
            // Keeps the process alive after setup so the subscribed handlers can keep responding.
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Hw_OnDispense(string e)
        {
            Console.WriteLine(e);
        }

        static MDBHandler hw = new MDBHandler2();
        static MDBService rpc = new MDBService();
        /// <summary>
        /// Matches on process name only and returns the first match, excluding this process's own
        /// Id.
        /// </summary>
        static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            //遍历与当前进程名称相同的进程列表 
            foreach (Process process in Process.GetProcesses())
            {
                //如果实例已经存在则忽略当前进程     
                if (process.Id == current.Id)
                    continue;
                //确保进程从当前路径运行 
                if (process.ProcessName == current.ProcessName)
                    return process;
            }
            //没有其他的进程被发现 
            return null;
        }
    }
}
