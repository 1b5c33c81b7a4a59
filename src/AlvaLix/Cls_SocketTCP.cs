using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ServoAdpater;

namespace AlvaLix
{
    //一个模块的TCP连接（端口Com="502"）：发送MotionController的命令帧，定时查询板子状态（上传文件时CloseAtime/OpenAtime暂停），
    //由回传的状态帧更新ServoList的CurrentLocation/GoZeroOver并引发DIChange/GoZero/Alam/ServoLoad/IOTerror。
    //查询帧：[01][0C][00][06] + 地址1297 + 8个0 + CRC16；状态帧：[01][长度][00][06] + 轴数n + n×([轴号][位置4][状态位:1=回零完毕][报警码]) + [DI] + CRC16
    public class Cls_SocketTCP
    {
        public delegate void resultDelegate(object obj, EventArgs e);
        public event resultDelegate DIChange;
        public event resultDelegate GoZero;
        public event resultDelegate Alam;
        public event resultDelegate ServoLoad;
        public event resultDelegate IOTerror;
        public LotRecord MyLOT;
        public bool ISOkGoZero = false;
        public List<int> ZeroList = new List<int>();//已回零的轴
        Socket sock;
        System.Timers.Timer Atime;
        bool IsLost = false;
        string OldDI = "";
        Dictionary<int, bool> OldHome = new Dictionary<int, bool>();
        Dictionary<int, byte> OldAlarm = new Dictionary<int, byte>();
        static byte[] QueryBuffer = MotionController.crc16(new List<byte> { 0x01, 0x0C, 0x00, 0x06, 0x00, 0x00, 0x05, 0x11, 0, 0, 0, 0, 0, 0, 0, 0 }).ToArray();

        //连接模块，开始定时查询
        public string SocketCouunt(string ip, string com, string name)
        {
            try
            {
                sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                sock.Connect(IPAddress.Parse(ip), Convert.ToInt32(com));
            }
            catch (Exception)
            {
                Lost();
                return name + "连接失败";
            }
            Thread RecT = new Thread(ReceiveMessage);
            RecT.IsBackground = true;
            RecT.Start();
            Atime = new System.Timers.Timer(100);
            Atime.Elapsed += (s, e) => SendMessage(QueryBuffer);
            Atime.Start();
            return name + "连接成功";
        }

        public void CloseAtime()
        {
            Atime?.Stop();
        }

        public void OpenAtime()
        {
            Atime?.Start();
        }

        public void SendMessage(byte[] Tempbuffer)
        {
            try
            {
                lock (this)
                {
                    sock.Send(Tempbuffer);
                }
            }
            catch (Exception)
            {
                Lost();
            }
        }

        private void Lost()
        {
            Atime?.Stop();
            if (!IsLost)
            {
                IsLost = true;
                IOTerror?.Invoke(MyLOT, new EventArgs());
            }
        }

        private void ReceiveMessage()
        {
            try
            {
                byte[] head = new byte[4];
                while (Read(head, 4))
                {
                    byte[] frame = new byte[4 + head[1] + 2];
                    Array.Copy(head, frame, 4);
                    if (!Read(frame, frame.Length - 4, 4))
                    {
                        break;
                    }
                    List<byte> check = MotionController.crc16(frame.Take(frame.Length - 2).ToList());
                    if (head[3] == 0x06 && check.SequenceEqual(frame))
                    {
                        SetState(frame);
                    }
                }
            }
            catch (Exception)
            {
            }
            Lost();
        }

        private bool Read(byte[] data, int len, int offset = 0)
        {
            int n = 0;
            while (n < len)
            {
                int r = sock.Receive(data, offset + n, len - n, SocketFlags.None);
                if (r == 0)
                {
                    return false;
                }
                n += r;
            }
            return true;
        }

        //处理状态帧
        private void SetState(byte[] frame)
        {
            int count = frame[4];
            bool isNew = false;
            for (int i = 0; i < count; i++)
            {
                int p = 5 + i * 7;
                int ax = frame[p];
                Cls_Servo servo = MyLOT.ServoList.FirstOrDefault(o => o.AxisIndex == ax.ToString());
                if (servo == null)
                {
                    servo = new Cls_Servo { AxisIndex = ax.ToString(), MadelName = MyLOT.name };
                    MyLOT.ServoList.Add(servo);
                    isNew = true;
                }
                servo.CurrentLocation = (frame[p + 1] << 24) | (frame[p + 2] << 16) | (frame[p + 3] << 8) | frame[p + 4];
                bool home = (frame[p + 5] & 1) == 1;
                if (!OldHome.ContainsKey(ax))
                {
                    servo.GoZeroOver = home;
                }
                else if (home && !OldHome[ax])
                {
                    servo.GoZeroOver = true;
                    if (!ZeroList.Contains(ax))
                    {
                        ZeroList.Add(ax);
                        GoZero?.Invoke(ax, new EventArgs());
                    }
                }
                OldHome[ax] = home;
                byte alarm = frame[p + 6];
                if (OldAlarm.ContainsKey(ax) ? OldAlarm[ax] != alarm : alarm != 0)
                {
                    ServoInfo info = new ServoInfo();
                    info.ModelName = MyLOT.name;
                    info.Number = ax;
                    info.IsErro = alarm != 0;
                    info.ErroInfo = alarm != 0 ? "报警代码" + alarm : "";
                    Alam?.Invoke(info, new EventArgs());
                }
                OldAlarm[ax] = alarm;
            }
            ISOkGoZero = MyLOT.ServoList.All(o => o.GoZeroOver);
            if (isNew)
            {
                ModelInfo model = new ModelInfo();
                model.Name = MyLOT.name;
                model.Ip = MyLOT.ip;
                model.IsOnline = true;
                model.Servos = MyLOT.ServoList.Select(o => new ServoInfo { ModelName = MyLOT.name, Number = Convert.ToInt32(o.AxisIndex) }).ToList();
                ServoLoad?.Invoke(model, new EventArgs());
            }
            byte di = frame[5 + count * 7];
            char[] dibuffer = Enumerable.Range(0, 8).Select(i => ((di >> i) & 1) == 1 ? '1' : '0').ToArray();
            if (new string(dibuffer) != OldDI)
            {
                OldDI = new string(dibuffer);
                DIChange?.Invoke(new Cls_ServoDIInfo { DIindex = "1", DIbuffer = dibuffer, Modelname = MyLOT.name }, new EventArgs());
            }
        }
    }
}
