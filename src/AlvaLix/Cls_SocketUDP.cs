/*
 * Broadcasts a device query as a UDP datagram to port 10011 and listens for replies on a
 * background thread. GetSocketIP has to run first, because it creates the socket and endpoint,
 * sends the query and starts the receive loop; GetIOTip and SetLotName reuse that socket and
 * endpoint. Each reply is handled in one of two ways. Normally, each reply not already held is
 * added to the static resultStr list and Getresult is raised. While ISChangName is set by
 * SetLotName, replies are instead checked for a rename outcome, and success is reported through
 * resultChange. CloseAtime sets teFlag so the loop stops, then closes the socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace AlvaLix
{
    public class Cls_SocketUDP
    {
        

        //设置更改的名称定义字符
        string SetLotNameJson = "";
        Socket sock ;
        IPEndPoint iep1 ;
        Byte[] data;
        Thread FindT;
        public delegate void resultDelegate(object obj, EventArgs e);
        public event resultDelegate resultChange;
        public event resultDelegate Getresult;
        public static string ShowStr = "";
        public static List<string> resultStr = new List<string>();
        //广播地址设置（环境变量ALVALIX_BROADCAST_IP），为空时用本机IP的.255
        public static string BroadcastIP = Environment.GetEnvironmentVariable("ALVALIX_BROADCAST_IP");
        //获取本机IP 
        public void GetSocketIP()
        {
            string Ipbroadcast = BroadcastIP ?? SetIP(Dns.GetHostByName(Dns.GetHostName()).AddressList[0].ToString());
             sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
             iep1 = new IPEndPoint(IPAddress.Parse(Ipbroadcast), 10011);
             data = Encoding.Default.GetBytes(Tempurl);
             // The broadcast option is set before the first SendTo, since a socket without it
             // cannot send to a broadcast address.
             sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
             sock.SendTo(data, iep1);
             // A background thread does not keep the process alive once the foreground threads
             // end.
             FindT = new Thread(ReceiveMessage);
             FindT.IsBackground = true;
             FindT.Start();
        }


        //再次获取本机IP 
        public void GetIOTip()
        {
            string Ipbroadcast = BroadcastIP ?? SetIP(Dns.GetHostByName(Dns.GetHostName()).AddressList[0].ToString());
            iep1 = new IPEndPoint(IPAddress.Parse(Ipbroadcast), 10011);
            // Only the endpoint and the query are refreshed here; sending still uses the socket
            // created in GetSocketIP.
            teFlag = false;
             data = Encoding.Default.GetBytes(Tempurl);
            sock.SendTo(data, iep1);
        }

        public void CloseAtime()
        {
            teFlag = true;//关闭线程循环
            // Closing the socket interrupts a blocked Receive with an exception; the empty catch
            // absorbs it, and the loop then sees teFlag and exits.
            sock.Close();
        }

        //线程监听接受的数据
        private void ReceiveMessage()
        {
            while (!teFlag)
            {
                try
                {
                    // Each datagram goes into a fresh 1024-byte buffer, and only its first len
                    // bytes are decoded.
                    byte[] BackData = new byte[1024];
                    int len = 0;
                    if (sock != null)
                    {
                        len = sock.Receive(BackData);//数据信息
                    }
                    if (len != 0)
                    {
                        // While a rename is pending, every reply is read as a rename answer rather
                        // than as a device announcement.
                        if (ISChangName)
                        {
                            string Backstr = Encoding.UTF8.GetString(BackData, 0, len);
                            // A reply counts as success only if its text contains both "success"
                            // and "result".
                            if (Backstr.Contains("success") && Backstr.Contains("result"))
                            {
                                ISChangName = false;
                                ShowStr = "修改成功";
                                if (resultChange != null)
                                {
                                    resultChange.Invoke(ShowStr, new EventArgs());//回传状态
                                }

                            }
                            else if (Backstr.Contains("fail"))
                            {
                                // Failure only updates ShowStr; ISChangName stays true and no
                                // event is raised.
                                ShowStr = "修改失败";
                            }
                        }
                        else
                        {
                            string Backstr = Encoding.UTF8.GetString(BackData, 0, len);
                            if (resultStr.Count == 0)
                            {
                                resultStr.Add(Backstr);
                                if (Getresult != null)
                                {
                                    // Handlers receive the whole shared list, not just the new
                                    // reply.
                                    Getresult.Invoke(resultStr, new EventArgs());
                                }
                            }
                            else
                            {
                                // ISAdd ends true only when no stored string equals Backstr. For
                                // example, with {A, B} stored, a reply of B sets it false and
                                // breaks, so B is not added again.
                                bool ISAdd = false;
                                foreach (string item in resultStr)
                                {
                                    if (Backstr == item)
                                    {
                                        ISAdd = false;
                                        break;
                                    }
                                    else
                                    {
                                        ISAdd = true;
                                    }
                                }
                                if (ISAdd)
                                {
                                    resultStr.Add(Backstr);
                                    if (Getresult != null)
                                    {
                                        Getresult.Invoke(resultStr, new EventArgs());
                                    }
                                }
                            }
                        }
                    }

                }
                catch
                {

                }
            }
        }
        #region 子方法
        string Tempurl = "{\"url\":\"system/queryDevice\"}";  //广播发送的数据
        
        //拼接本机IP
        private string SetIP(string Tempstr)
        {
            // An empty string is returned unchanged.
            if (Tempstr != "")
            {
                string[] Tempip = Tempstr.Split('.');
                Tempstr = Tempstr.Substring(0, Tempstr.Length - Tempip[3].Length);
                Tempstr += "255";//广播地址
            }
            return Tempstr;
        }

        
         //设置广播状态
        public bool teFlag = false;

        //设置设备名称，传入名称和要修改的IP地址
        public bool ISChangName = false;
        public void SetLotName(string Name,string Ip)
        {
            // Nothing is sent when the device list is empty. Every record with a matching ip is
            // renamed, and id keeps the last match, or stays empty if none matches.
            if (MotionController.myLOTList.Count!=0)
            {
                string id = "";
                foreach (LotRecord item in MotionController.myLOTList)
                {
                    if (item.ip == Ip)
                    {
                        item.name = Name;
                        id = item.id;
                    }
                }
                ISChangName = true;
                //请求格式，传入的名和id
                SetLotNameJson = "{\"url\":\"system/deviceName\",\"type\": \"PUT\", \"data\": {\"name\":" + JsonConvert.ToString(Name) + ", \"id\": \"" + id + "\"} }";
                 data = Encoding.UTF8.GetBytes(SetLotNameJson);//回复按UTF8读，名称也按UTF8发
                teFlag = false;
                // The rename request goes to the same endpoint as the query, the one set by
                // GetSocketIP or GetIOTip.
                sock.SendTo(data, iep1);
            }
        }

        #endregion
    }
}
