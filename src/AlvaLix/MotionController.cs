/*
 * Manages a set of networked IO/servo modules: a UDP scan fills the static myLOTList, and each
 * listed module's socket is connected and its events are passed on as the controller's own
 * Origined, DIChanged, Alarm and ModelStateChanged events. Commands become short binary frames
 * with a 4-byte header, a payload, and a CRC-16 added by crc16. Each frame goes to every module
 * through SendMessage or to one module through SendSingleMessage. Action files are written locally
 * as gameCode.bin by ReadFilejson, copied to each module over SFTP, and then deleted locally;
 * their play length is read back and cached in TempFlg, TempGameID and t. Start must run first,
 * because until the UDP result arrives myLOTList is empty and nearly every method does nothing.
 * Many frame builders share the fields Temontrol, tempData and buffer, so the order of calls
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using ServoAdpater;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System.Collections;
using Newtonsoft.Json.Linq;
//以太网板DLL
namespace AlvaLix
{
    #region 来自系统其他DLL的代码
    /// <summary>
    /// One instance drives all discovered modules, but the module list is static, so every instance
    /// shares the same modules and sockets.
    /// </summary>
    public class MotionController:ServoAdpater.IServoController
    {
        #region   组件声明

        public event ServoAdpater.OringinedEventHandle Origined;
        public event ServoAdpater.ServoEventHandle DIChanged;
        public event ServoAdpater.ModelventHandle ModelStateChanged;
        public event ServoAdpater.ServoEventHandle Alarm;
        /// <summary>
        /// ReadFilejson supplies NumBer, the count scale that every position conversion below
        /// multiplies or divides by. It also writes and deletes the local .bin action files and
        /// builds the module list from UDP replies.
        /// </summary>
        Cls_ReadFilejson ReadFilejson = new Cls_ReadFilejson();
        /// <summary>
        /// tempExComm and tempData are scratch objects that SingleSend and SingleControlSend
        /// replace on each call. A frame is taken from them right after it is built.
        /// </summary>
        Cls_ExecutiveCommunication tempExComm;//临时的执行通讯类
        List<byte> tempData;//临时Byte集合
        /// <summary>
        /// Static and replaced as a whole by SockUDp_Getresult each time a UDP scan answers. Code
        /// holding an earlier reference then sees the old list.
        /// </summary>
        public static List<LotRecord> myLOTList = new List<LotRecord>();//IOT数据
        /// <summary>
        /// 拆开后继续编程
        /// </summary>
        public static string ShowStr = "";
        /// <summary>
        /// Holds the last frame sent. Each builder assigns a new array here before sending, so the
        /// initial 1024-byte array is only a placeholder until the first send.
        /// </summary>
        static byte[] buffer = new byte[1024];
        /// <summary>
        /// Chooses the play command sent by StartAction: "01" when false and "02" when true.
        /// SetActionPlayLoop sets it.
        /// </summary>
        bool IsLoop = false;
        /// <summary>
        /// Looplock is not read by any of the methods shown here.
        /// </summary>
        int Looplock = 0;
        public Cls_SocketUDP sockUDp = new Cls_SocketUDP();
        /// <summary>
        /// TempFlg and TempGameID cache the play length in t for GetFileTime. Any upload, delete or
        /// module-list change clears TempFlg so the next GetFileTime call reads the length again.
        /// </summary>
        bool TempFlg = false;
        string TempGameID = "";//TempFlg时 t 所属的动作文件
        /// <summary>
        /// Last play length read from a module. It is returned as is when nothing new could be
        /// read.
        /// </summary>
        TimeSpan t = new TimeSpan();
        bool TFlag = false;
        /// <summary>
        /// ResultFlg is set only by MotionController_resultChange and read by ChangName after its
        /// one-second wait.
        /// </summary>
        bool ResultFlg = false;
        public Cls_SetList SetList = new Cls_SetList();
        string OldStr = "";
        string Oldbuff = "";
        byte[] Oldbuffer = new byte[0];
        Cls_Servo Servo = new Cls_Servo();
        List<Cls_Servo> servoList = new List<Cls_Servo>();
        cls_ServoList servoListlist = new cls_ServoList();
        /// <summary>
        /// Control byte placed at payload offset 5 by SingleControlSend. Callers set it just before
        /// each call: 0x01 for control/mode changes, 32 for the second homing frame, 128 for stop,
        /// 0x10 for alarm reset, and 0x00 for PWM setup.
        /// </summary>
        byte Temontrol = 0;
        /// <summary>
        /// When true, ModelStop targets axis "1297" whatever axis it is given, and SetAxisIndex
        /// shifts numbers by 256. Every stop path sets it to false.
        /// </summary>
        bool IsControl = false;
        /// <summary>
        /// Toggle shared by both ActionEffect overloads: 0 means the next call sends the valve
        /// pattern, and 1 means the next call sends all-off.
        /// </summary>
        int IndexCount = 0;//电磁阀
        /// <summary>
        /// Polling timer created by OpenUDPtimer. It fires after 800 ms the first time and every
        /// 2000 ms after that.
        /// </summary>
        System.Timers.Timer Opentime;
        /// <summary>
        /// 零点位移
        /// </summary>
        public static bool IsZero = false;
        /// <summary>
        /// 原点个数
        /// </summary>
        public static int OriginNum = 0;
        //元 转向上一次发送的位移
        double SendPosition = 0;//发送的位置
        //位置记录
        double TemIndex = -1;//索引提示
        #endregion

        #region 从其他系统移过来的代码
        #region ---运动---

        #region --控制--

        #region --正怎么走--
        /// <summary>
        /// Maps value -100..100 to an absolute count between 0 and NumBer/2 and sends it to axis
        /// ax+528 at fixed speed 500. For example, with NumBer 10000: 0 gives (0+100)/100*10000/2 =
        /// 5000; 94 gives 9700; 95 uses the +90 offset and gives 9250; 100 gives 9500; -95 uses
        /// +110 and gives 750; -90 gives 500. The control frame goes out first, with a 20 ms pause,
        /// so the module is in mode 01 before the move frame arrives.
        /// </summary>
        public void ActionAx(string modelname, int ax, double value)
        {
            //首先确认上位机的状态
            SetnewControl("1297");//控制状态
            Thread.Sleep(20);
            // Values outside -100..100 send only the control frame and no move.
            if (value >= -100 && value <= 100)
            {
                // Below -90 the offset is +110 and from 95 up it is +90, so both ends of the range
                // are pulled inward by 5% of the scale. Every remaining value uses the plain +100
                // offset.
                if (value == -100 || value < -90)
                {
                    SingleSends((ax + 528).ToString(), (Math.Round((value + 110) / 100 * ReadFilejson.NumBer / 2d)).ToString(), "500");
                }
                else if (value == 100 || value >= 95)
                {
                    SingleSends((ax + 528).ToString(), (Math.Round((value + 90) / 100 * ReadFilejson.NumBer / 2d)).ToString(), "500");
                }
                else if (value >= -90 || value < 95)
                {
                    SingleSends((ax + 528).ToString(), (Math.Round((value + 100) / 100 * ReadFilejson.NumBer / 2d)).ToString(), "500");//单设定加速
                }
            }
        }
        /// <summary>
        /// Same mapping and fixed speed 500 as the model-name overload. The frame also goes to
        /// every module in myLOTList.
        /// </summary>
        public void ActionAx(int ax, double value)
        {
            //首先确认上位机的状态
            SetnewControl("1297");//控制状态
            Thread.Sleep(20);
            if (value >= -100 && value <= 100)
            {
                if (value == -100 || value < -90)
                {

                    SingleSends((ax + 528).ToString(), (Math.Round((value + 110) / 100 * ReadFilejson.NumBer / 2d)).ToString(), "500");

                }
                else if (value == 100 || value >= 95)
                {
                    SingleSends((ax + 528).ToString(), ((Math.Round((value + 90) / 100 * ReadFilejson.NumBer / 2d))).ToString(), "500");
                }
                else if (value >= -90 || value < 95)
                {
                    SingleSends((ax + 528).ToString(), ((Math.Round((value + 100) / 100 * ReadFilejson.NumBer / 2d))).ToString(), "500");//单设定加速
                }
            }
        }
        #endregion
        /// <summary>
        /// 设置速度
        /// </summary>
        /// <param name="ax"></param>
        /// <param name="value"></param>
        /// <param name="speed"></param>
        /// 
        #region    --原
        public void ActionAx(int ax, double value, double speed)
        {
            //首先确认上位机的状态
            SetnewControl("1297");//控制状态

            Thread.Sleep(20);
            if (value >= -100 && value <= 100)
            {
                if (value == -100 || value < -90)
                {

                    // Speed is sent as round(speed*4000); for example, 0.5 gives 2000. SingleSend
                    // packs it into two bytes, so only results up to 65535 fit.
                    SingleSends((ax + 528).ToString(), (Math.Round((value + 110) / 100 * ReadFilejson.NumBer / 2d)).ToString()
                        , (Math.Round(speed * 4000)).ToString());

                }
                else if (value == 100 || value >= 95)
                {
                    SingleSends((ax + 528).ToString(), ((Math.Round((value + 90) / 100 * ReadFilejson.NumBer / 2d))).ToString()
                        , (Math.Round(speed * 4000)).ToString());
                }
                else if (value >= -90 || value < 95)
                {
                    SingleSends((ax + 528).ToString(), ((Math.Round((value + 100) / 100 * ReadFilejson.NumBer / 2d))).ToString()
                        , (Math.Round(speed * 4000)).ToString());//单设定加速
                }
            }
        }
        #endregion


        /// <summary>
        /// 发送文件加载到模块中
        /// </summary>
        /// <param name="gameCode">文件名</param>
        /// <param name="filePath">要移到的路径</param>
        #region   -原
        public void SendFileToAllModel(string gameCode, string filePath)
        {
            // Clears the cached play length so the next GetFileTime reads the newly uploaded file.
            TempFlg = false;
            // Writes gameCode.bin into the application base directory; the upload loop below reads
            // the file from there.
            SetJsonFile(gameCode, filePath);
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    item.Socket.CloseAtime();
                    // Copies the local file to /app/Documents/Movie/ on the module. The returned
                    // success text is not checked, so a failed upload shows up only later, through
                    // CheckFile or GetFileTime.
                    PutFile(AppDomain.CurrentDomain.BaseDirectory, gameCode + ".bin", item.ip);
                    item.Socket.OpenAtime();//上传失败也恢复查询

                }
                // The local .bin is deleted only after every module has been sent it. With an
                // empty module list, this step is skipped too.
                ReadFilejson.DeleteDirectory(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.BaseDirectory + gameCode + ".bin");
            }
        }
        #endregion
        #region  开始动作
        /// <summary>
        /// Puts each module in mode 03 with SetControl, waits 20 ms, then sends play command 1
        /// (once) or 2 (loop) according to IsLoop. The file played is whichever one an earlier
        /// UseFile selected, for example through CheckFile.
        /// </summary>
        public void StartAction(string gameCode)
        {
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    if (!IsLoop)
                    {
                        SetControl("1297", item);//下位机控制状态
                        Thread.Sleep(20);
                        StartOrStopPlay("01", item);//开始移动
                    }
                    else
                    {
                        SetControl("1297", item);//下位机控制状态
                        Thread.Sleep(20);
                        StartOrStopPlay("02", item);//开始移动
                    }
                }

            }
        }
        #endregion
        /// <summary>
        /// 获取动作时间
        /// </summary>
        /// <param name="gameID"></param>
        /// <returns></returns>
        #region -获取时间文件

        public TimeSpan GetFileTime(string gameID)
        {
            // Asking for a different gameID clears the cache. Asking for the same ID again after a
            // successful read returns t without any network traffic.
            if (TempGameID != gameID)
            {
                TempFlg = false;
            }
            if (!TempFlg)
            {
                if (myLOTList.Count != 0)
                {
                    foreach (var item in myLOTList)
                    {
                        // Each module's socket is closed with CloseAtime before the SFTP session
                        // and reopened with OpenAtime after it, on the error path too.
                        item.Socket.CloseAtime();
                        if (MakeSureFile(gameID, item.ip))
                        {
                            SFTPOperation sFTP = new SFTPOperation(item.ip, "1699", "root", "<sftp-password>");//ip/userid/pwd
                            TimeSpan tstart = TimeSpan.FromMilliseconds(0);//开始时间
                            // sFTP.Get returns the length as a hexadecimal string of milliseconds.
                            // An empty result leaves t and TempFlg unchanged.
                            if (sFTP.Get("/app/Documents/Movie/" + gameID + ".bin") != "")
                            {
                                TempFlg = true;//读到了时长才记下
                                TempGameID = gameID;
                                // For example, "1F40" parses to 8000 ms, which gives 8 s.
                                // Subtracting zero and taking Duration returns that value as a
                                // non-negative TimeSpan. When several modules hold the file, the
                                // last module read wins.
                                t = TimeSpan.FromMilliseconds(Convert.ToInt32(sFTP.Get("/app/Documents/Movie/" + gameID + ".bin"), 16)).Subtract(tstart).Duration();
                            }
                        }
                        else
                        {
                            TempFlg = false;
                            item.Socket.OpenAtime();
                            // The first module without the file stops the loop with an exception,
                            // so later modules are not checked.
                            throw new Exception("没有动作文件");
                        }
                        item.Socket.OpenAtime();
                    }
                }

            }
            // With an empty module list, or a cache hit, this returns the previous t; on the very
            // first call that is TimeSpan.Zero.
            return t;
        }
        #endregion
        /// <summary>
        /// 同步时间
        /// </summary>
        /// <param name="now"></param>
        public void SynTime(TimeSpan now)
        {

            // The cast truncates, so 1234.9 ms is sent as 1234. The per-module overload rounds
            // instead.
            SendfilemTime(((int)(now.TotalMilliseconds)).ToString());
        }
        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="gameID"></param>
        /// <returns></returns>
        #region    校验文件是否存在  
        public bool CheckFile(string gameID)
        {
            // Returns false when there are no modules. Otherwise it returns only the last module's
            // check, because each pass overwrites a.
            bool a = false;
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    // Selects gameID.bin on the module (command 0x03) before checking that the
                    // file exists. The 20 ms pause lets the selection frame go out before the SFTP
                    // listing starts.
                    UseFile(gameID + ".bin", item);//使用文件
                    Thread.Sleep(20);
                    a = MakeSureFile(gameID, item.ip);
                }
            }
            return a;
        }
        #endregion
        #region  单独控制发送
        /// <summary>
        /// Builds a command 0x04 move frame with state and IO bytes 00 and sends it to every
        /// module.
        /// </summary>
        public void SingleSends(string Index, string Value, string speed)
        {
            TFlag = false;
            if (!TFlag)
            {
                StartSend(SingleSend(Index, Value, speed, "00", "00"));
            }
        }
        #endregion



        /// <summary>
        /// Same frame as the broadcast overload, but sent only to lOT.
        /// </summary>
        public void SingleSends(string Index, string Value, string speed,LotRecord lOT)
        {
            TFlag = false;
            if (!TFlag)
            {
                StartSend(SingleSend(Index, Value, speed, "00", "00"),lOT);
            }
        }
        #region --停止全部--
        /// <summary>
        /// 停止全部动作
        /// </summary>
        public void StopAllActionFile()
        {
            // Clears IsControl before the stop so later ModelStop and SetAxisIndex calls use the
            // plain axis number.
            IsControl = false;
            StartOrStopPlay("04");
        }
        #endregion  

        #endregion

        #region ---连接---
        //声明响应
        void MotionController_resultChange(object obj, EventArgs e)
        {
            // Handles the UDP reply to SetLotName. Only the exact text "修改成功" counts as success.
            if (obj.ToString() == "修改成功")
            {
                ResultFlg = true;
                // Unsubscribes on success, so one subscription handles one rename reply.
                sockUDp.resultChange -= MotionController_resultChange;
                // Clearing the shared UDP results makes the next scan rebuild the module list
                // under the new name.
                Cls_SocketUDP.resultStr.Clear();//旧名称的回复作废，下次查询重建模块列表


                // Reports every module as online, with its servo list, so listeners pick up the
                // renamed module.
                foreach (var item in myLOTList)
                {
                    ModelInfo models = new ModelInfo();
                    models.Ip = item.ip;
                    models.IsOnline = true;
                    models.Name = item.name;

                    models.Servos = ChangList(item);
                    Console.WriteLine(models.Name);
                    ModelStateChanged?.Invoke(models);
                }
            }
        }
        /// <summary>
        /// 更改模块名称
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="Name"></param>

        private bool ChangName(string ip, string Name)
        {
            // ResultFlg is cleared first so only a reply arriving during this call's wait can make
            // it true.
            ResultFlg = false;
            sockUDp.resultChange += MotionController_resultChange;
            if (myLOTList.Count != 0)
            {
                // SetLotName is sent only when at least one module is known, but the one-second
                // wait below still runs.
                sockUDp.SetLotName(Name, ip);
            }
            // The reply must arrive within this one-second wait; a later reply is not reflected in
            // the returned value.
            Thread.Sleep(1000);
            return ResultFlg;
        }
       
        /// <summary>
        /// 设置IP
        /// </summary>
        /// <param name="Tempstr"></param>
        /// <returns></returns>
        private string SetIP(string Tempstr)
        {
            if (Tempstr != "")
            {
                string[] s = Tempstr.Split('.');
                Tempstr = Tempstr.Substring(0, Tempstr.Length - s[3].Length);
                Tempstr += "255";
            }
            return Tempstr;


        }
        /// <summary>
        /// 返回ip对应的模块名字并连接IOT
        /// </summary>
        /// <returns></returns>
        public string socketOnline()
        {
            // Returns the result of the last module's SocketCouunt, or "" when there are no
            // modules.
            string b = "";
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    // Gives each socket its own LotRecord so its events can name their module.
                    // Then it attaches the handlers below and clears ISOkGoZero before connecting.
                    item.Socket.MyLOT = item;
                    item.Socket.DIChange += Socket_DIChange;
                    item.Socket.GoZero += Socket_GoZero;
                    item.Socket.Alam += Socket_Alam;
                    item.Socket.ServoLoad += Socket_ServoLoad;//报警
                    item.Socket.IOTerror += Socket_IOTerror;//断开连接提示ModelStateChanged
                    item.Socket.ISOkGoZero = false;
                    b = item.Socket.SocketCouunt(item.ip, item.Com, item.name);
                }
            }
            return b;
        }

        void Socket_IOTerror(object obj, EventArgs e)
        {
            // The sender is the module's LotRecord. Each listed module with the same name gets an
            // offline ModelStateChanged, without a servo list.
            LotRecord Lot = (LotRecord)obj;
            foreach (var item in myLOTList)
            {
                if (item.name == Lot.name)
                {
                    ModelInfo models = new ModelInfo();
                    models.Ip = Lot.ip;
                    models.IsOnline = false;
                    models.Name = Lot.name;
                    ModelStateChanged?.Invoke(models);
                }
            }
        }
        /// <summary>
        /// 加载报警信息
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        void Socket_ServoLoad(object obj, EventArgs e)
        {
            // The socket sends a ready-made ModelInfo, which is passed on unchanged.
            ModelInfo model = (ModelInfo)obj;
            ModelStateChanged?.Invoke(model);
        }

        void Socket_Alam(object obj, EventArgs e)
        {
            // Raises Alarm first. Then it republishes the owning module, found by name, with the
            // alarmed servo's entry replaced by the full alarm info.
            ServoInfo servoinfo = (ServoInfo)obj;
            Alarm?.Invoke(servoinfo);
           
           
            //拿到mylot
            foreach (var item in myLOTList)
            {
                if (item.name == servoinfo.ModelName)
                {
                    
                    ModelInfo models = new ModelInfo();
                    models.Ip = item.ip;
                    models.IsOnline = true;
                    models.Name = item.name;
                    if (item.ServoList.Count != 0)
                    {
                        // The other servos are rebuilt from ServoList with only Number and
                        // ModelName set. A module with an empty ServoList publishes no state
                        // change.
                        models.Servos = getList(item.ServoList);
                        for (int j = 0; j < models.Servos.Count; j++)
                        {
                            if (models.Servos[j].Number == servoinfo.Number)
                            {
                                models.Servos[j] = servoinfo;
                            }
                        }
                        ModelStateChanged?.Invoke(models);
                    }

                }

            }

        }
        /// <summary>
        /// Takes ModelName from each servo's MadelName, where ChangList uses the module's name
        /// instead.
        /// </summary>
        private List<ServoInfo> getList(List<Cls_Servo> servos)
        {
            List<ServoInfo> listinfo = new List<ServoInfo>();
            foreach (var item in servos)
            {
                ServoInfo info = new ServoInfo();
                info.Number = Convert.ToInt32(item.AxisIndex);
                info.ModelName = item.MadelName;
                listinfo.Add(info);
            }
            return listinfo;
        }
        /// <summary>
        /// 回零完毕
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        void Socket_GoZero(object obj, EventArgs e)
        {
            // The sender is an int, passed straight to Origined.
            int num = (int)obj;
            Origined?.Invoke(num);
           
        }


        /// <summary>
        /// Passes on an input change only when the module/index key or the buffer text differs from
        /// the last one passed on. For example, A/1 "0101" followed by A/1 "0101" is dropped, but a
        /// following B/2 "0101" is passed on. Only the single most recent message is remembered.
        /// </summary>
        void Socket_DIChange(object obj, EventArgs e)
        {
            Cls_ServoDIInfo info = (Cls_ServoDIInfo)obj;
            string Str = info.Modelname + "/" + info.DIindex;//各模块各自的输入
            if (OldStr != "")
            {
                if (OldStr != Str || Oldbuff != new string(info.DIbuffer))
                {
                    SetDI(info);
                    OldStr = Str;
                    Oldbuff = new string(info.DIbuffer);
                }
            }
            else
            {
                SetDI(info);
                OldStr = Str;
                Oldbuff = new string(info.DIbuffer);
            }
        }
        #endregion

        #region ---发送的方法---

        /// <summary>
        /// Returns true when the lengths match and the join finds exactly arr1.Length equal pairs.
        /// Position is not compared, so {1,2} and {2,1} give 2 matches and compare equal.
        /// </summary>
        public static bool CompareArr(byte[] arr1, byte[] arr2)
        {
            var commonEle = arr1.Join(arr2, a => a, a => a, (a, b) => a);

            return arr1.Length == arr2.Length
                && commonEle.Count() == arr1.Length;
        }

        /// <summary>
        /// 设置基础数据
        /// </summary>
        /// <param name="Tempbuffer"></param>
        private void SendMessage(byte[] Tempbuffer)
        {
            // Broadcasts the same byte array to each module's socket. With no modules, nothing is
            // sent.
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    item.Socket.SendMessage(Tempbuffer);
                }
            }
        }
        /// <summary>
        /// A null LotRecord is skipped without sending.
        /// </summary>
        private void SendSingleMessage(byte[] Tempbuffer,LotRecord myLOT)
        {
            if (myLOT != null)
            {
                myLOT.Socket.SendMessage(Tempbuffer);
            }
        }

        /// <summary>
        /// Each buffer character becomes one bool: '0' gives false, and any other character gives
        /// true. For example, "0110" becomes {false,true,true,false}.
        /// </summary>
        private void SetDI(Cls_ServoDIInfo temStr)
        {
            bool[] diStatus = new bool[temStr.DIbuffer.Length];
            for (int i = 0; i < temStr.DIbuffer.Length; i++)
            {
                if (temStr.DIbuffer[i].ToString() == "0")
                {
                    diStatus[i] = false;
                }
                else
                {
                    diStatus[i] = true;
                }
            }
            ServoInfo ser = new ServoInfo();
            ser.DOStates = diStatus;
            ser.ModelName = temStr.Modelname;
            // DIindex must parse as an integer; the result becomes the Number of the published
            // ServoInfo.
            ser.Number = Convert.ToInt32(temStr.DIindex);
            DIChanged?.Invoke(ser);
        }
        #endregion

        #region ---写入文件（1297专用）---
        /// <summary>
        /// Records gameCode as the current list name, then has ReadFilejson write the .bin file
        /// from the JSON file at filePath.
        /// </summary>
        public void SetJsonFile(string gameCode, string filePath)
        {
            servoListlist.ListName = gameCode;
            ReadFilejson.ReadjsonFile(filePath, gameCode);//写入JSON
        }
        #endregion

        #region ---写入方法---
        #region  开始停止动作
        /// <summary>
        /// Play-control frame for one module. The header is 01 0C 00 05. Then come the four
        /// big-endian bytes of StrStar and eight zero bytes, so the 0x0C length byte matches the 12
        /// bytes between the header and the CRC. The values used here are 01 (play), 02 (loop) and
        /// 04 (stop).
        /// </summary>
        public void StartOrStopPlay(string StrStar, LotRecord myLOT)
        {
            Cls_ExecutiveCommunication ExComm = new Cls_ExecutiveCommunication();
            List<byte> Ldata = new List<byte>();
            Ldata.Add(Convert.ToByte(1));
            Ldata.Add(Convert.ToByte(0x0C));
            Ldata.Add(Convert.ToByte(0x00));
            Ldata.Add(Convert.ToByte(0x05));

            // For example, "04" becomes "00000004", and each two-digit pair becomes one byte: 00
            // 00 00 04.
            string st3 = Convert.ToInt32(StrStar).ToString("X8");

            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(0, 2), 16)));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(2, 2), 16)));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(4, 2), 16)));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(6, 2), 16)));

            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            // crc16 adds two bytes to Ldata and returns that same list, so the frame sent is 18
            // bytes.
            ExComm.PCSendCommand = AlvaLix.MotionController.crc16(Ldata);
            buffer = ExComm.PCSendCommand.ToArray();
            SendSingleMessage(buffer, myLOT);
        }
        /// <summary>
        /// Same frame as the single-module overload, broadcast to all modules.
        /// </summary>
        public void StartOrStopPlay(string StrStar)
        {
            Cls_ExecutiveCommunication ExComm = new Cls_ExecutiveCommunication();
            List<byte> Ldata = new List<byte>();
            Ldata.Add(Convert.ToByte(1));
            Ldata.Add(Convert.ToByte(0x0C));
            Ldata.Add(Convert.ToByte(0x00));
            Ldata.Add(Convert.ToByte(0x05));

            string st3 = Convert.ToInt32(StrStar).ToString("X8");

            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(0, 2), 16)));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(2, 2), 16)));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(4, 2), 16)));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(6, 2), 16)));

            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            ExComm.PCSendCommand = AlvaLix.MotionController.crc16(Ldata);
            buffer = ExComm.PCSendCommand.ToArray();

            SendMessage(buffer);
        }

        #endregion


        /// <summary>
        /// Control/mode frame, header 01 0C 00 04. The payload is the 4-byte big-endian axis number
        /// strA, then a mode byte from strB, then the Temontrol byte, four zeros, an IO byte from
        /// strD, and one zero: 12 bytes in all. strB and strD must parse to 0..255, or
        /// Convert.ToByte throws.
        /// </summary>
        public void SingleControlSend(string strA, string strB, string strC, string strD, string strE)
        {
            tempExComm = new Cls_ExecutiveCommunication();
            tempData = new List<byte>();//临时数据集合设定0X0C方式
            tempData.Add(Convert.ToByte(0x01));//源模块
            tempData.Add(Convert.ToByte(0x0C));//方式
            tempData.Add(Convert.ToByte(0x00));
            tempData.Add(Convert.ToByte(0x04));//命令
            string st3 = Convert.ToInt32(strA).ToString("X8");
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(0, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(2, 2), 16)));//轴号
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(4, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(6, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(strB)));//模式
            // Temontrol is read here, not passed in, so each caller has to set it right before
            // this call.
            tempData.Add(Convert.ToByte(Temontrol));

            tempData.Add(Convert.ToByte(0X00));
            tempData.Add(Convert.ToByte(0x00));
            tempData.Add(Convert.ToByte(0x00));
            tempData.Add(Convert.ToByte(0x00));

            tempData.Add(Convert.ToByte(Convert.ToInt16(strD)));//IO状态

            tempData.Add(Convert.ToByte(0x00));
            tempExComm.PCSendCommand = AlvaLix.MotionController.crc16(tempData);//CRC校验生成数组
            buffer = tempExComm.PCSendCommand.ToArray();//1297
            SendMessage(buffer);
        }
        /// <summary>
        /// Same layout as the broadcast overload, sent only to myLOT.
        /// </summary>
        public void SingleControlSend(string strA, string strB, string strC, string strD, string strE, LotRecord myLOT)
        {
            tempExComm = new Cls_ExecutiveCommunication();
            tempData = new List<byte>();//临时数据集合设定0X0C方式
            tempData.Add(Convert.ToByte(0x01));//源模块
            tempData.Add(Convert.ToByte(0x0C));//方式
            tempData.Add(Convert.ToByte(0x00));
            tempData.Add(Convert.ToByte(0x04));//命令
            string st3 = Convert.ToInt32(strA).ToString("X8");
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(0, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(2, 2), 16)));//轴号
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(4, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(6, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(strB)));//模式
            tempData.Add(Convert.ToByte(Temontrol));

            tempData.Add(Convert.ToByte(0X00));
            tempData.Add(Convert.ToByte(0x00));
            tempData.Add(Convert.ToByte(0x00));
            tempData.Add(Convert.ToByte(0x00));

            tempData.Add(Convert.ToByte(Convert.ToInt16(strD)));//IO状态

            tempData.Add(Convert.ToByte(0x00));
            tempExComm.PCSendCommand = AlvaLix.MotionController.crc16(tempData);//CRC校验生成数组
            buffer = tempExComm.PCSendCommand.ToArray();//1297
            SendSingleMessage(buffer, myLOT);
        }
        /// <summary>
        /// 轴编号操作1297
        /// </summary>
        /// <param name="TempNum"></param>
        /// <returns></returns>
        private string SetAxisIndex(string TempNum)
        {

            // With IsControl set, the number is shifted by -272+528, which is +256. For example,
            // 273 becomes 529.
            if (IsControl)
            {
                TempNum = (Convert.ToInt32(TempNum) - 272 + 528).ToString();
            }
            return TempNum;
        }
        /// <summary>
        /// Move frame, header 01 0C 00 04. The payload is the 4-byte axis, 4-byte position, 2-byte
        /// speed, a state byte and an IO byte: 12 bytes. The Cls_Servo and Cls_ScaleItem objects
        /// only carry the strings into the encoder.
        /// </summary>
        public List<byte> SingleSend(string index, string position, string speed, string state, string io)
        {
            Cls_Servo Servo = new Cls_Servo();//临时的对象 
            Servo.AxisIndex = index;
            Servo.ScaleItemList = new List<Cls_ScaleItem>();
            Cls_ScaleItem Item = new Cls_ScaleItem();
            Item.Position = position;
            Item.Speed = speed;
            Item.State = state;
            Item.IO = io;
            Servo.ScaleItemList.Add(Item);
            tempExComm = new Cls_ExecutiveCommunication();
            tempData = new List<byte>();//临时数据集合设定0X0C方式
            tempData.Add(Convert.ToByte(0x01));//源模块
            tempData.Add(Convert.ToByte(0x0C));//方式
            tempData.Add(Convert.ToByte(0x00));
            tempData.Add(Convert.ToByte(0x04));//命令
            string st3 = Convert.ToInt32(Servo.AxisIndex).ToString("X8");
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(0, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(2, 2), 16)));//轴号
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(4, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(6, 2), 16)));


            // X8 writes negative positions in 32-bit two's complement. For example, -2500 becomes
            // "FFFFF63C", which is sent as FF FF F6 3C, so rotation targets below zero pass
            // through unchanged.
            string st4 = Convert.ToInt32(Servo.ScaleItemList[0].Position).ToString("X8");//填充数据
            tempData.Add(Convert.ToByte(Convert.ToInt16(st4.Substring(0, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st4.Substring(2, 2), 16)));//位置
            tempData.Add(Convert.ToByte(Convert.ToInt16(st4.Substring(4, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st4.Substring(6, 2), 16)));
            // X4 gives four digits only up to 65535. A larger speed produces more digits, and only
            // the first two pairs are sent.
            string st5 = Convert.ToInt32(Servo.ScaleItemList[0].Speed).ToString("X4");

            tempData.Add(Convert.ToByte(Convert.ToInt16(st5.Substring(0, 2), 16)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(st5.Substring(2, 2), 16)));//速度

            // State and IO must be 0..255; SetPWMOut relies on this for its frequency and ratio
            // bytes.
            tempData.Add(Convert.ToByte(Convert.ToInt16(Servo.ScaleItemList[0].State)));
            tempData.Add(Convert.ToByte(Convert.ToInt16(Servo.ScaleItemList[0].IO)));
            Thread.Sleep(10);
            tempExComm.PCSendCommand = AlvaLix.MotionController.crc16(tempData);//CRC校验生成数组
            return tempExComm.PCSendCommand;
        }
        private void StartSend(List<byte> bytelist)
        {
            buffer = bytelist.ToArray();
            SendMessage(buffer);
        }
        public void StartSend(List<byte> bytelist,LotRecord myLOT)
        {
            buffer = bytelist.ToArray();
            SendSingleMessage(buffer, myLOT);
        }
        //CRC计算
        public static List<byte> crc16(List<byte> str)
        {
            // Computes CRC-16 with initial value 0xFFFF and reflected polynomial 0xA001, as used
            // by Modbus RTU, over every byte in str. The input list itself is changed and
            // returned.
            int[] Intstr = new int[str.Count];//临时Int数组

            for (int i = 0; i < str.Count; i++)//把str字符串数组中的值赋给Intstr数组
            {
                Intstr[i] = Convert.ToInt32(str[i]);
            }
            int[] data = new int[Intstr.Length + 2];//计算的数组

            var crc = 0xffff;
            var polynomial = 0xa001;
            for (var i = 0; i < Intstr.Length; i++)
            {
                crc ^= Intstr[i];
                for (var j = 0; j < 8; j++)
                {
                    var mask = crc & 1;
                    crc >>= 1;
                    if (mask == 1) crc ^= polynomial;
                }
            }
            Array.Copy(Intstr, 0, data, 0, Intstr.Length);
            // The low byte of the CRC is stored before the high byte, so the checksum goes out
            // little-endian while the payload values above are big-endian.
            data[data.Length - 2] = (crc & 0xFF);
            data[data.Length - 1] = (crc >> 8);

            str.Add((byte)data[data.Length - 2]);
            str.Add((byte)data[data.Length - 1]);
            return str;
        }

        /// <summary>
        /// 切换上位机控制状态
        /// </summary>
        public void SetnewControl(string str)
        {

            // Sends mode 01 with control byte 0x01 to the given axis. The ActionAx methods call
            // this before every move.
            Temontrol = 0x01;
            Servo.Model = "01";
            SingleControlSend(str, "01", "0", "0", "0");

        }
        /// <summary>
        /// 切换上位机控制状态_IOT
        /// </summary>
        public void SetnewControl(string str,LotRecord Iot)
        {

            Temontrol = 0x01;
            Servo.Model = "01";
            SingleControlSend(str, "01", "0", "0", "0",Iot);

        }
        /// <summary>
        /// 设置下位机现状状态
        /// </summary>
        public void SetControl(string str)
        {
            // Mode 03 with control byte 0x01. StartAction and EmergencyStop(false) use it to set
            // module-driven control before playback.
            Temontrol = 0x01;
            Servo.Model = "03";
            SingleControlSend(str, "03", "0", "0", "0");

        }
        public void SetControl(string str, LotRecord Iot)
        {
            Temontrol = 0x01;
            Servo.Model = "03";
            SingleControlSend(str, "03", "0", "0", "0",Iot);

        }

        /// <summary>
        /// 回零
        /// </summary>
        /// <param name="str"></param>
        public void ZeroSet(string str)
        {
            // Homing takes two frames: mode 02 with control 0x01, then after 20 ms mode 00 with
            // control 32. Temontrol must change between them, and the pause keeps the two frames
            // apart.
            Temontrol = 0x01;
            Servo.Model = "02";
            SingleControlSend(str, "02", "0", "0", "0");
            Thread.Sleep(20);
            Temontrol = 32;
            Servo.Model = "00";
            SingleControlSend(str, "00", "0", "0", "0");
        }
        public void ZeroSet(string str,LotRecord myLOT)
        {
            Temontrol = 0x01;
            Servo.Model = "02";
            SingleControlSend(str, "02", "0", "0", "0", myLOT);
            Thread.Sleep(20);
            Temontrol = 32;
            Servo.Model = "00";
            SingleControlSend(str, "00", "0", "0", "0",myLOT);
        }

        /// <summary>
        /// 急停
        /// </summary>
        /// <param name="Str"></param>
        public void ModelStop(string Str)
        {
            // Stops with control byte 128 and mode 00, then sends play command 04 so any running
            // action file stops too.
            Temontrol = 128;
            Servo.Model = "00";
            // When IsControl is set, the stop frame goes to axis "1297" instead of Str. IsControl
            // is cleared either way.
            if (IsControl)
            {
                IsControl = false;
                SingleControlSend("1297", "00", "0", "0", "0");
            }
            else
            {
                SingleControlSend(Str, "00", "0", "0", "0");
            }
            Thread.Sleep(20);
            IsControl = false;
            StartOrStopPlay("04");
        }
        public void ModelStop(string Str,LotRecord lOT)
        {
            Temontrol = 128;
            Servo.Model = "00";
            if (IsControl)
            {
                IsControl = false;
                SingleControlSend("1297", "00", "0", "0", "0",lOT);
            }
            else
            {
                SingleControlSend(Str, "00", "0", "0", "0",lOT);
            }
            Thread.Sleep(20);
            IsControl = false;
            StartOrStopPlay("04",lOT);
        }
        /// <summary>
        /// 发送时间文件
        /// </summary>
        public void SendfilemTime(string Strtime)
        {
            // Time-sync frame, header 05 0C 00 02. The payload is the millisecond value as four
            // big-endian bytes plus eight zeros. Strtime must parse as Int32.
            Cls_ExecutiveCommunication ExComm = new Cls_ExecutiveCommunication();
            List<byte> Ldata = new List<byte>();
            Ldata.Add(Convert.ToByte(5));
            Ldata.Add(Convert.ToByte(0x0C));
            Ldata.Add(Convert.ToByte(0x00));
            Ldata.Add(Convert.ToByte(0x02));

            string st3 = Convert.ToInt32(Strtime).ToString("X8");
            Ldata.Add((Convert.ToByte(Convert.ToInt16(st3.Substring(0, 2), 16))));
            Ldata.Add((Convert.ToByte(Convert.ToInt16(st3.Substring(2, 2), 16))));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(4, 2), 16)));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(6, 2), 16)));

            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            ExComm.PCSendCommand = AlvaLix.MotionController.crc16(Ldata);

            buffer = ExComm.PCSendCommand.ToArray();
            SendMessage(buffer);
        }
        public void SendfilemTime(string Strtime,LotRecord myLOT)
        {
            Cls_ExecutiveCommunication ExComm = new Cls_ExecutiveCommunication();
            List<byte> Ldata = new List<byte>();
            Ldata.Add(Convert.ToByte(5));
            Ldata.Add(Convert.ToByte(0x0C));
            Ldata.Add(Convert.ToByte(0x00));
            Ldata.Add(Convert.ToByte(0x02));

            string st3 = Convert.ToInt32(Strtime).ToString("X8");
            Ldata.Add((Convert.ToByte(Convert.ToInt16(st3.Substring(0, 2), 16))));
            Ldata.Add((Convert.ToByte(Convert.ToInt16(st3.Substring(2, 2), 16))));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(4, 2), 16)));
            Ldata.Add(Convert.ToByte(Convert.ToInt16(st3.Substring(6, 2), 16)));

            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            Ldata.Add(0x00);
            ExComm.PCSendCommand = AlvaLix.MotionController.crc16(Ldata);

            buffer = ExComm.PCSendCommand.ToArray();
            SendSingleMessage(buffer, myLOT);
        }

        #region  -1297原
        /// <summary>
        /// 加工上传文件
        /// </summary>
        /// <param name="filestr"></param>
        /// <param name="fileName"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public string PutFile(string filestr, string fileName, string ip)
        {
            // Uploads filestr+fileName to /app/Documents/Movie/ under the same name. Put returning
            // 1 means success; any other value gives the failure text.
            SFTPOperation sFTP = new SFTPOperation(ip, "1699", "root", "<sftp-password>");//ip/userid/pwd
            int l = sFTP.Put(filestr + fileName, "/app/Documents/Movie/" + fileName);
            if (l == 1)
            {
                return "操作成功！";

            }
            else
            {
                return "操作失败！";
            }
        }

        /// <summary>
        /// 校验文件是否存在
        /// </summary>
        /// <param name="Gamename"></param>
        /// <param name="IP"></param>
        /// <returns></returns>
        public bool MakeSureFile(string Gamename, string IP)
        {
            bool Tempbool = false;
            SFTPOperation sFTP = new SFTPOperation(IP, "1699", "root", "<sftp-password>");

            // Lists only the .bin files in the movie directory.
            ArrayList filelist = sFTP.GetFileList("/app/Documents/Movie", "bin");
            foreach (var item in filelist)
            {
                // Matching uses substring containment, not the exact name, so any listed file
                // whose name contains Gamename counts.
                if (item.ToString().Contains(Gamename))
                {
                    Tempbool = true;
                    break;
                }
                else
                {
                    Tempbool = false;
                }
            }
            return Tempbool;
        }
        #endregion
        /// <summary>
        /// 使用文件
        /// </summary>
        /// <param name="Filename"></param>
        public void UseFile(string Filename)
        {
            Cls_ExecutiveCommunication ExComm = new Cls_ExecutiveCommunication();
            List<byte> Ldata = new List<byte>();
            // The filename goes out as UTF-16 little-endian bytes, two per character, followed by
            // two zero bytes.
            byte[] str = System.Text.Encoding.Unicode.GetBytes(Filename);
            Ldata.Add(Convert.ToByte(3));
            // The length byte counts the name bytes plus the two trailing zeros. For example,
            // "abc.bin" has 7 characters, 14 bytes, so the length is 16. Names longer than 126
            // characters push this past 255, and Convert.ToByte throws.
            Ldata.Add(Convert.ToByte(str.Length + 2));
            Ldata.Add(Convert.ToByte(0x00));
            Ldata.Add(Convert.ToByte(0x03));
            foreach (var item in str)
            {
                Ldata.Add(item);
            }
            Ldata.Add(Convert.ToByte(0x00));
            Ldata.Add(Convert.ToByte(0x00));
            ExComm.PCSendCommand = AlvaLix.MotionController.crc16(Ldata);
            buffer = ExComm.PCSendCommand.ToArray();
            SendMessage(buffer);
        }
        /// <summary>
        /// 使用文件IOT
        /// </summary>
        /// <param name="Filename"></param>
        /// <param name="myLOT"></param>
        public void UseFile(string Filename,LotRecord myLOT)
        {
            Cls_ExecutiveCommunication ExComm = new Cls_ExecutiveCommunication();
            List<byte> Ldata = new List<byte>();
            byte[] str = System.Text.Encoding.Unicode.GetBytes(Filename);
            Ldata.Add(Convert.ToByte(3));
            Ldata.Add(Convert.ToByte(str.Length + 2));
            Ldata.Add(Convert.ToByte(0x00));
            Ldata.Add(Convert.ToByte(0x03));
            foreach (var item in str)
            {
                Ldata.Add(item);
            }
            Ldata.Add(Convert.ToByte(0x00));
            Ldata.Add(Convert.ToByte(0x00));
            ExComm.PCSendCommand = AlvaLix.MotionController.crc16(Ldata);
            buffer = ExComm.PCSendCommand.ToArray();
            SendSingleMessage(buffer, myLOT);
        }
        #endregion
        #region ---报警---
        public void ClearAlarm(string str)
        {
            // Alarm reset is control byte 0x10 in mode 00 for the given axis. ResetAllAlarm passes
            // "1297", and ResetAlarm(modelname, servo) passes servo+272.
            Temontrol = 0x10;
            Servo.Model = "00";
            SingleControlSend(str, "00", "0", "0", "0");
        }
        /// <summary>
        /// 电磁阀发送
        /// </summary>
        /// <param name="effects"></param>
        public void ActionEffect(params bool[] effects)
        {
            // Calls alternate: the first sends the valve pattern, the next sends "0" (all off),
            // and then the cycle repeats, whatever effects the second call holds.
            if (IndexCount == 0)
            {
                // More than eight flags send nothing, but IndexCount still advances, so the next
                // call sends all-off.
                if (effects.Length < 9)
                {
                    SetDO(Convert.ToInt32(SetBuff(effects), 2).ToString());
                }
                IndexCount++;
            }
            else
            {
                IndexCount = 0;
                SetDO("0");
            }
        }
        /// <summary>
        /// 电磁阀1297
        /// </summary>
        /// <param name="Str"></param>
        private void SetDO(string Str)
        {
            // Valve output goes in the IO byte of a mode 01 control frame to axis "1297". It also
            // clears the static IsZero flag.
            IsZero = false;
            Temontrol = 0x01;
            Servo.Model = "01";
            SingleControlSend("1297", "01", "0", Str, "0");
        }
        /// <summary>
        /// 电磁阀IOT
        /// </summary>
        /// <param name="Str"></param>
        /// <param name="modelName"></param>
        private void SetDO(string Str,string modelName)
        {
            IsZero = false;
            Temontrol = 0x01;
            Servo.Model = "01";
            // Only modules whose name equals modelName receive the frame; if none match, nothing
            // is sent.
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    if (item.name == modelName)
                    {
                        SingleControlSend("1297", "01", "0", Str, "0",item);
                    }
                }
            }

        }
        /// <summary>
        /// 转换Buffer
        /// </summary>
        /// <param name="effects"></param>
        /// <returns></returns>
        private string SetBuff(bool[] effects)
        {
            // Turns the flags into an 8-bit binary string with effects[0] as the lowest bit. For
            // example, {true,false,true} gives "101", padded to "10100000", reversed to
            // "00000101", which Convert.ToInt32(...,2) reads as 5.
            string str = "";
            foreach (bool item in effects)
            {
                if (item)
                {
                    str += "1";
                }
                else
                {
                    str += "0";
                }
            }
            int bufferLen = str.Length;
            if (bufferLen < 8)
            {
                for (int i = 0; i < (8 - bufferLen); i++)
                {
                    str += "0";
                }
            }
            // Padding happens before the reversal, so the added zeros end up as the high bits.
            char[] charss = str.ToCharArray();
            Array.Reverse(charss);
            str = new string(charss);
            return str;
        }
        /// <summary>
        /// 设置PWM
        /// </summary>
        public void SetPWMOut(int doNum, int fr, double ratio)
        {
            // Only output 4 is handled; any other doNum sends nothing.
            if (doNum == 4)
            {
                Temontrol = 0x00;
                Servo.Model = "01";
                // First sends a mode 01 control frame with control byte 0x00 and IO value 8. After
                // 20 ms it sends the PWM settings on axis 1553.
                SingleControlSend("1297", "01", "0", "8", "0");
                Thread.Sleep(20);
                // Frequency and duty go in the state and IO bytes as fr/100 (integer division, so
                // 1550 gives 15) and round(ratio). Each must be 0..255, so fr must stay below
                // 25600.
                StartSend(SingleSend("1553", "0", "0", (fr / 100).ToString(), Math.Round(ratio).ToString()));
            }
        }
        #endregion
        #region ---零点---
        public void AllGoOrigin()
        {
            // Sets the static IsZero flag and clears every servo's GoZeroOver and each socket's
            // ZeroList. Completion is then tracked from scratch until the sockets report homing
            // done through GoZero.
            IsZero = true;
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    for (int i = 0; i < item.ServoList.Count; i++)
                    {
                        item.ServoList[i].GoZeroOver = false;
                    }
                    item.Socket.ZeroList.Clear();
                    ZeroSet("1297",item);
                }
            }

        }
        #endregion

        public bool ChangeModelName(string ip, string name)
        {
            return ChangName(ip,name);
        }
        public void ResetAllAlarm()
        {
            ClearAlarm("1297");
        }

        public void ResetAlarm(string modelname, int servo)
        {
            // modelname plays no part; the reset goes to axis servo+272 on every module.
            ClearAlarm((servo + 272).ToString());
        }

        public void ResetAlarm(string modelname)
        {
            ResetAllAlarm();
        }

        public MotionController()
        {

        }
        /// <summary>
        /// 写伺服参数文件：SFTP上传到模块的/app/Documents/（全部模块/指定模块/指定轴）
        /// </summary>
        public void WriteServoArg(string file)
        {
            // Runs the named-module overload for each module name, with servo 0, so the file keeps
            // its plain name.
            foreach (var item in myLOTList)
            {
                WriteServoArg(file, item.name);
            }
        }
        public void WriteServoArg(string file, string model)
        {
            WriteServoArg(file, model, 0);
        }
        public void WriteServoArg(string file, string model, int servo)
        {
            foreach (var item in myLOTList)
            {
                if (item.name == model)
                {
                    item.Socket.CloseAtime();
                    SFTPOperation sFTP = new SFTPOperation(item.ip, "1699", "root", "<sftp-password>");
                    // A nonzero servo adds a prefix to the remote name. For example, servo 3 and a
                    // file "arg.json" give "/app/Documents/3_arg.json".
                    sFTP.Put(file, "/app/Documents/" + (servo != 0 ? servo + "_" : "") + System.IO.Path.GetFileName(file));
                    item.Socket.OpenAtime();
                }
            }
        }
        public void SetAxNumInOneModel(int v)
        {
        }
        /// <summary>
        /// 启动系统更新状态
        /// </summary>
        public void Start()
        {

            #region 启动UDP刷新线程，实时刷新当前网络中所有IO模块的基本数据
            // Subscribes before starting UDP reception so the first scan result is not missed.
            // Each call adds another subscription.
            sockUDp.Getresult += SockUDp_Getresult;//设置响应事件
            sockUDp.GetSocketIP();//开始接收UDP
            //启动定时
            OpenUDPtimer();
           
            #endregion

        }
        private void OpenUDPtimer()
        {
            // The first scan runs 800 ms after start; Opentime_Elapsed then resets the interval to
            // 2000 ms.
            Opentime = new System.Timers.Timer();//启动定时
            Opentime.Interval = 800;
            Opentime.Elapsed += Opentime_Elapsed;
            Opentime.Start();
        }
        /// <summary>
        /// 定时获取IOT模块信息
        /// </summary>
        private void Opentime_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Detaching the handler and disabling the timer while GetIOTip runs keeps ticks from
            // overlapping. Both are restored afterwards, with the 2000 ms interval.
            Opentime.Elapsed -= Opentime_Elapsed;
            Opentime.Enabled = false;
            sockUDp.GetIOTip();
            Opentime.Interval = 2000;
            Opentime.Elapsed += Opentime_Elapsed;
            Opentime.Enabled = true;
        }
        /// <summary>
        /// 处理系统更新UDP响应信息
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private void SockUDp_Getresult(object obj, EventArgs e)
        {

            // Each socket in the old list is closed with CloseAtime before the list is replaced,
            // so no socket from the old list stays open.
            foreach (var item in myLOTList)
            {
                item.Socket.CloseAtime();//旧的模块连接停止查询
            }
            // Rebuilds the list from the shared UDP results; handlers attached to old LotRecords
            // stay with those objects.
            myLOTList = ReadFilejson.GetLotList(Cls_SocketUDP.resultStr);
            // The module set may have changed, so the cached play length is no longer trusted.
            TempFlg = false;//模块变了: 重新查文件
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {

                    ModelInfo models = new ModelInfo();
                    models.Ip = item.ip;
                    models.IsOnline = true;
                    models.Name = item.name;
                }
                // Connects the new modules and attaches their event handlers.
                socketOnline();//处理IOT
            }
        }
        private List<ServoInfo> ChangList(LotRecord myLOT)
        {
            // Gives each servo its axis number and the module's name, for ModelStateChanged.
            List<ServoInfo> ListInfo = new List<ServoInfo>();

            foreach (var item in myLOT.ServoList)
            {
                ServoInfo info = new ServoInfo();
                info.Number = Convert.ToInt32(item.AxisIndex);
                info.ModelName = myLOT.name;
                ListInfo.Add(info);
            }
            return ListInfo;
        }

        /// <summary>
        /// 对所有轴进行急停或解除急停。
        /// 如果stop为true，则发送急停指令，
        /// 否则切换为下位机控制状态
        /// </summary>
        /// <param name="stop">是否急停</param>
        public void EmergencyStop(bool stop)
        {
            // A stop also resets the shared rotation accumulator SendPosition, so the next
            // GoAxis_Rotation counts from 0.
            if (stop)
            {
                SendPosition = 0;
                ModelStop("1297");
            }
            else
            {
                SetControl("1297");
            }
        }

        /// <summary>
        /// 运动指定轴到零点位置
        /// </summary>
        /// <param name="speed">速度，0~1</param>
        /// <param name="servo">指定的轴</param>
        public void GoOrigin(double speed, params int[] servo)
        {

            // Clears homing progress on every module, then homes each listed axis (num+272) on
            // every module, 20 ms apart. An empty servo list clears the flags but homes nothing.
            IsZero = true;
            foreach (var item in myLOTList)
            {
                for (int i = 0; i < item.ServoList.Count; i++)
                {
                    item.ServoList[i].GoZeroOver = false;
                }
                item.Socket.ZeroList.Clear();


                if (servo.Length != 0)
                {
                    ///正在回零的轴
                    OriginNum = servo.Length;
                    foreach (var num in servo)
                    {
                        ZeroSet((num + 272).ToString(),item);
                        Thread.Sleep(20);
                    }
                }
            }
        }

        public void StartActionWith(string gameCode)
        {

        }
        /// <summary>
        /// 设置动作文件是否循环播放   
        /// </summary>
        /// <param name="loop"></param>
        public void SetActionPlayLoop(bool loop)
        {
            // Turning looping off also stops playback on all modules right away. Turning it on
            // only affects the next StartAction.
            IsLoop = loop;
            if (!loop)
            {
                IsControl = false;
                StartOrStopPlay("04");//停止动作
            }
        }

        public void SendFileToAllModel(string gameCode, ActionFileItem fileObject)
        {
            // Builds one Cls_Servo per Actions key, fills its scale items from the matching value,
            // adds effect lists, then writes, uploads and deletes gameCode.bin as the file-path
            // overload does.
            TempFlg = false;
            if (fileObject != null)
            {
                List<Cls_Servo> servos = new List<Cls_Servo>();//对象集合
                if (servos.Count == 0)
                {
                    foreach (var item in fileObject.Actions.Keys)
                    {
                        Cls_Servo servo = new Cls_Servo();//临时的对象 
                        servo.AxisIndex = item.ToString();
                        servos.Add(servo);//加进对象集合里面去
                    }
                }
                int Index = 0;
                // Keys and values are paired by position, which relies on Actions enumerating its
                // Keys and Values in the same order.
                foreach (var item in fileObject.Actions.Values)//域进行动作设定
                {
                    servos[Index].ScaleItemList = SetItemList(item);
                    Index++;
                }
                //处理脉冲
                if (fileObject.Effects != null)
                {
                    if (fileObject.Effects.Count != 0)
                    {
                        // Effect keys create servos only when Actions produced none. Otherwise
                        // effect lists are attached by position to the existing servos.
                        if (servos.Count == 0)
                        {
                            foreach (var item in fileObject.Effects.Keys)
                            {
                                Cls_Servo servo = new Cls_Servo();//临时的对象 
                                servo.AxisIndex = item.ToString();
                                servos.Add(servo);//加进对象集合里面去
                            }
                        }
                        int theIndex = 0;
                        foreach (var item in fileObject.Effects.Values)
                        {
                            // Effect lists beyond the number of servos are dropped.
                            if (theIndex < servos.Count)
                            {
                                servos[theIndex].EffectList = SetEffctList(item);
                                theIndex++;
                            }

                        }
                    }
                }

                // Writes the servo list to gameCode.bin in the base directory; the upload below
                // reads that path.
                ReadFilejson.ReadjsonScaleItem(servos, gameCode); //写入ScaleItem
                if (myLOTList.Count!=0)
                {
                    //发送到IOT模块里面去
                    foreach (var item in myLOTList)
                    {
                        item.Socket.CloseAtime();
                        PutFile(AppDomain.CurrentDomain.BaseDirectory, gameCode + ".bin",item.ip);
                        item.Socket.OpenAtime();//上传失败也恢复查询

                    }
                    ReadFilejson.DeleteDirectory(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.BaseDirectory + gameCode + ".bin");
                }
            }
        }
        /// <summary>
        /// 得到效果列表
        /// </summary>
        /// <param name="itemsList"></param>
        /// <returns></returns>
        private List<Cls_Effects> SetEffctList(List<ActionIOItem> itemsList)
        {
            // Copies Time and Value and turns the numeric Index into its string form.
            List<Cls_Effects> efflist = new List<Cls_Effects>();
            foreach (var item in itemsList)
            {
                Cls_Effects eff = new Cls_Effects();
                eff.Time = item.Time;
                eff.Value = item.Value;
                eff.Index = item.Index.ToString();
                efflist.Add(eff);
            }
            return efflist;
        }
        /// <summary>
        /// 对轴进行动作设定
        /// </summary>
        /// <param name="itemsList"></param>
        /// <returns></returns>
        private List<Cls_ScaleItem> SetItemList(List<ActionPointItem> itemsList)
        {
            // Copies only Time and Value; Position, Speed, State and IO stay unset.
            List<Cls_ScaleItem> Itemlist = new List<Cls_ScaleItem>();
            foreach (var item in itemsList)
            {
                Cls_ScaleItem scal = new Cls_ScaleItem();
                scal.Time = item.Time;
                scal.Value = item.Value;
                Itemlist.Add(scal);
            }
            return Itemlist;
        }

        /// <summary>
        /// 根据字符串发送至全部IO模块,JSON字符串
        /// </summary>
        /// <param name="gameCode"></param>
        /// <param name="jsonString"></param>
        public void SendFileStrToAllModel(string gameCode, string jsonString)
        {
            // Same write, upload and delete steps as the file-path overload, but the JSON comes
            // from a string.
            TempFlg = false;
            ReadFilejson.ReadjsonStr(gameCode, jsonString);
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    item.Socket.CloseAtime();
                    PutFile(AppDomain.CurrentDomain.BaseDirectory, gameCode + ".bin", item.ip);
                    item.Socket.OpenAtime();//上传失败也恢复查询

                }
                ReadFilejson.DeleteDirectory(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.BaseDirectory + gameCode + ".bin");
            }
        }

        /// <summary>
        /// 获取轴当前位置
        /// </summary>
        /// <param name="ax">轴号</param>
        /// <returns></returns>
        public double GetPosition(int ax)
        {
            double value = 0;
            foreach (var item in myLOTList)
            {
                if (item.ServoList.Count != 0)
                {
                    foreach (var s in item.ServoList)
                    {
                        if (ax == Convert.ToInt32(s.AxisIndex))
                        {
                            // Inverse of the middle ActionAx mapping: location/NumBer*2*100-100.
                            // With NumBer 10000, 5000 gives 0, 10000 gives 100, and 0 gives -100.
                            // The last matching axis in any module wins, and 0 is returned when
                            // none matches.
                            value = Convert.ToDouble(s.CurrentLocation) / ReadFilejson.NumBer * 2d * 100 - 100;
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// 获取模块指定轴当前位置
        /// </summary>
        /// <param name="servo"></param>
        /// <param name="modelname"></param>
        /// <returns></returns>
        public double GetPosition(int servo,string modelname)
        {
            double value = 0;
            foreach (var item in myLOTList)
            {
                if (item.name == modelname && item.ServoList.Count != 0)
                {
                    foreach (var s in item.ServoList)
                    {
                        if (servo == Convert.ToInt32(s.AxisIndex))
                        {
                            // Same conversion, limited to the module named modelname.
                            value = Convert.ToDouble(s.CurrentLocation) / ReadFilejson.NumBer * 2d * 100 - 100;
                        }
                    }
                }
            }
            return value;
        }
        
        #region 自己写的方法

        /// <summary>
        /// 删除全部模块的动作
        /// </summary>
        /// <param name="gameId"></param>
        
        public void DeletedActionForAllIOT(string gameId)
        {
            // Clears the play-length cache, then deletes gameId.bin on every module over SFTP.
            TempFlg = false;

            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {

                    item.Socket.CloseAtime();
                    SFTPOperation sFTP = new SFTPOperation(item.ip, "1699", "root", "<sftp-password>");//ip/userid/pwd
                    sFTP.Delete("/app/Documents/Movie/" + gameId + ".bin");
                    item.Socket.OpenAtime();
                }
            }
        }


        /// <summary>
        /// 停止模块的动作
        /// </summary>
        /// <param name="modelName"></param>
        public void StopIOTModelAction(string modelName)
        {
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    // Stops playback only on modules with this name; other modules keep playing.
                    if (item.name == modelName)
                    {
                        IsControl = false;
                        StartOrStopPlay("04",item);
                    }
                }
            }
        }


        /// <summary>
        /// 设置开始零点
        /// </summary>
        public void SetGoZero()
        {
            foreach (var item in myLOTList)
            {
                // Clears ISOkGoZero on every socket; socketOnline does the same when connecting.
                item.Socket.ISOkGoZero = false;
            }
        }
        /// <summary>
        /// 回零特殊处理
        /// </summary>
        /// <param name="modelName"></param>
        /// <param name="speed"></param>
        /// <param name="servo"></param>
        public void GoOrigin(string modelName, double speed, params int[] servo)
        {

            // OriginNum is set only when axes are given, but the named module is always homed as a
            // whole through axis "1297", whatever servo holds.
            IsZero = true;
            foreach (var item in myLOTList)
            {
                if (item.name == modelName)
                {
                    for (int i = 0; i < item.ServoList.Count; i++)
                    {
                        item.ServoList[i].GoZeroOver = false;
                    }
                    item.Socket.ZeroList.Clear();


                    if (servo != null)
                    {
                        if (servo.Length != 0)
                        {
                            ///正在回零的轴
                            OriginNum = servo.Length;
                            ZeroSet("1297", item);
                        }
                        else
                        {
                            ZeroSet("1297", item);
                        }
                    }
                    else
                    {
                        ZeroSet("1297", item);
                    }
                }
            }
        }
        /// <summary>
        /// 电磁阀IOT
        /// </summary>
        /// <param name="effects"></param>
        /// <param name="modelName"></param>
        public void ActionEffect(string modelName, params bool[] effects)
        {
            // Shares the IndexCount toggle with the broadcast overload, so calls to either
            // overload flip the same toggle.
            if (IndexCount == 0)
            {
                if (effects.Length < 9)
                {
                    SetDO(Convert.ToInt32(SetBuff(effects),2).ToString(), modelName);
                }
                IndexCount++;
            }
            else
            {
                IndexCount = 0;
                SetDO("0", modelName);
            }
        }
        /// <summary>
        /// 同步时间
        /// </summary>
        /// <param name="now"></param>
        /// <param name="modelName"></param>
        public void SynTime(TimeSpan now, string modelName)
        {
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    if (item.name == modelName)
                    {
                        // Rounds to the nearest millisecond, so 1234.6 ms is sent as 1235, while
                        // the broadcast overload truncates.
                        SendfilemTime(Math.Round(now.TotalMilliseconds).ToString(),item);
                    }
                }
            }
        }
        /// <summary>
        /// 开始动作
        /// </summary>
        /// <param name="gameCode"></param>
        /// <param name="modelName"></param>
        public void StartAction(string gameCode, string modelName)
        {
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    if (item.name == modelName)
                    {
                        // Same steps as StartAction(gameCode), limited to the named module and
                        // with the mode 03 frame built inline.
                        if (!IsLoop)
                        {
                            Temontrol = 0x01;
                            SingleControlSend("1297", "03", "0", "0", "0", item);//下位机控制状态
                            Thread.Sleep(20);
                            StartOrStopPlay("01",item);//开始移动
                        }
                        else
                        {
                            Temontrol = 0x01;
                            SingleControlSend("1297", "03", "0", "0", "0",item);//下位机控制状态
                            Thread.Sleep(20);
                            StartOrStopPlay("02",item);//开始移动
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取动作时间
        /// </summary>
        /// <param name="gameID"></param>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public TimeSpan GetFileTime(string gameID, string modelName)
        {
            // Always reads again and leaves TempFlg false, so the cached overload also reads again
            // on its next call. The SFTP access here does not call CloseAtime or OpenAtime.
            TempFlg = false;//t 换成这个模块的

            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    if (item.name == modelName)
                    {
                        if (MakeSureFile(gameID, item.ip))
                        {

                            SFTPOperation sFTP = new SFTPOperation(item.ip, "1699", "root", "<sftp-password>");//ip/userid/pwd
                            TimeSpan tstart = TimeSpan.FromMilliseconds(0);//开始时间
                            if (sFTP.Get("/app/Documents/Movie/" + gameID + ".bin") != "")
                            {
                                // Same hexadecimal-millisecond parsing as the cached overload. An
                                // unknown modelName or an empty read returns the previous t.
                                t = TimeSpan.FromMilliseconds(Convert.ToInt32(sFTP.Get("/app/Documents/Movie/" + gameID + ".bin"), 16)).Subtract(tstart).Duration();
                            }
                        }
                        else
                        {
                            TempFlg = false;
                            throw new Exception("没有动作文件");
                        }
                    }
                }
            }
            return t;
        }
        /// <summary>
        /// 检查指定轴的零点位置是否完毕
        /// </summary>
        /// <param name="modelName"></param>
        /// <param name="axNum"></param>
        /// <returns></returns>
        public bool CheckOriginOver(string modelName, int axNum)
        {
            // Returns the GoZeroOver flag of the matching axis. It is false when the module or
            // axis is not found, and false again after any GoOrigin call until the socket reports
            // completion.
            bool value = false;
            if (myLOTList.Count != 0)
            {
                foreach (var item in myLOTList)
                {
                    if (item.name == modelName)
                    {
                        for (int i = 0; i < item.ServoList.Count; i++)
                        {
                            if (axNum == Convert.ToInt32(item.ServoList[i].AxisIndex))
                            {
                                value = item.ServoList[i].GoZeroOver;
                            }
                        }
                    }
                }
            }
            return value;
        
        }
        /// <summary>
        ///  快速回零旋转
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="speed"></param>
        /// <param name="servo"></param>
        /// <param name="modelName"></param>
        public void GoOrigin_Rotation(bool direction, double speed, int servo, string modelName)
        {

            // Clears SendPosition and homes the whole named module through axis "1297", so later
            // rotation moves count from 0.
            IsZero = true;
            SendPosition = 0;
            TemIndex = -1;
            foreach (var item in myLOTList)
            {
                if (item.name == modelName)
                {
                    item.Socket.ZeroList.Clear();
                    ZeroSet("1297", item);                       
                }
            }
        }
        /// <summary>
        /// 根据模块名称返回旋转
        /// </summary>
        /// <param name="servo"></param>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public double GetAxisPosition_Rotation(int servo, string modelName)
        {
            double value = 0;
            double inte = 0;
            foreach (var item in myLOTList)
            {
                if (item.name == modelName && item.ServoList.Count != 0)
                {
                    foreach (var s in item.ServoList)
                    {
                        if (servo == Convert.ToInt32(s.AxisIndex))
                        {
                            inte = Convert.ToDouble(s.CurrentLocation);
                        }
                    }
                }
            }
            // Gives the position within one revolution as a percent of NumBer. For example, with
            // NumBer 10000: 2500 gives 25, 10000 gives 100, and 25000 drops two whole turns
            // (num=2) and gives 50. A negative location takes the first branch, so -2500 gives
            // -25.
            if (inte <= ReadFilejson.NumBer)
            {
                value = inte / ReadFilejson.NumBer * 100;
            }
            else
            {
                int num = (int)(inte / ReadFilejson.NumBer);
                value = ((inte - ReadFilejson.NumBer * num) / ReadFilejson.NumBer) * 100;
            }

            return value;
        }
        /// <summary>
        /// 获取绝对旋转位移
        /// </summary>
        /// <param name="servo"></param>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public double GetAxisPositionAbs_Rotation(int servo, string modelName)
        {
            double value = 0;
            foreach (var item in myLOTList)
            {
                if (item.name == modelName && item.ServoList.Count != 0)
                {
                    foreach (var s in item.ServoList)
                    {
                        if (servo == Convert.ToInt32(s.AxisIndex))
                        {
                            // Scales the raw location by 200/NumBer without wrapping. With NumBer
                            // 10000, 5000 gives 100 and 25000 gives 500.
                            value = Convert.ToDouble(s.CurrentLocation) / ReadFilejson.NumBer * 200;
                        }
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// 启动系统更新状态
        /// </summary>
        public void Start(int route = 0)
        {
            // A nonzero route replaces NumBer before anything starts, changing every later
            // position conversion. Then the same UDP start-up as Start() runs.
            if (route != 0)
            {
                ReadFilejson.NumBer = route;
            }
            SendPosition = 0;
            #region 启动UDP刷新线程，实时刷新当前网络中所有IO模块的基本数据
            sockUDp.Getresult += SockUDp_Getresult;//设置响应事件
            sockUDp.GetSocketIP();//开始接收UDP
            //启动定时
            OpenUDPtimer();
            #endregion

        }
        /// <summary>
        /// 快速旋转
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="value"></param>
        /// <param name="speed"></param>
        /// <param name="servo"></param>
        /// <param name="modelName"></param>
        public void GoAxis_Rotation(bool direction, double value, double speed, int servo, string modelName)
        {

            // Relative rotation step. With NumBer 10000, value 50 gives round(50/100*5000) = 2500.
            double reseult = Math.Round(value / 100 * ((ReadFilejson.NumBer) / 2));
            if (direction)
            {

                // SendPosition holds one running target shared by every axis and by
                // GoAxisAbs_Rotation. Two forward calls of 50 send 2500 and then 5000 to axis
                // servo+528.
                SendPosition += reseult;

                SingleSends((servo + 528).ToString(), SendPosition.ToString(), Math.Round(speed * 4000).ToString());


            }
            else
            {

                SendPosition -= reseult;
                SingleSends((servo + 528).ToString(), SendPosition.ToString(), Math.Round(speed * 4000).ToString());

            }

        }
        /// <summary>
        /// 轴运动到指定位置
        /// </summary>
        /// <param name="direction">方向</param>
        /// <param name="value">数值0-100</param>
        /// <param name="speed">速度</param>
        /// <param name="servo">编号</param>
        /// <param name="modelName">名称</param>
        #region   加热修改
        public void GoAxisAbs_Rotation(bool direction, double value, double speed, int servo, string modelName)
        {
            // Absolute-style rotation built on the shared SendPosition. Traced with NumBer 10000
            // and direction true from SendPosition 0: value 100 sends 5000; another 100, now at
            // NumBer/2, sends 10000; then 50 halves 10000 to 5000, computes 2500, and sends 2500.
            double sendvalue = 0;
            if (direction)
            {
                // A full-scale request while already at NumBer or NumBer/2 sets the target to the
                // full NumBer.
                if ((value == 100 && Math.Abs(SendPosition) == ReadFilejson.NumBer) || (value == 100 && Math.Abs(SendPosition) == ReadFilejson.NumBer / 2))
                {
                    sendvalue = (Math.Round(value / 100 * ReadFilejson.NumBer));
                    SendPosition = sendvalue;
                }
                else
                {
                    if (Math.Abs(SendPosition) == ReadFilejson.NumBer)
                    {
                        SendPosition /= 2;
                    }
                    sendvalue = Math.Round(value / 100 * ((ReadFilejson.NumBer) / 2));
                    if (SendPosition > ReadFilejson.NumBer)
                    {
                        SendPosition += sendvalue;
                    }
                    else
                    {
                        SendPosition = sendvalue;
                    }
                }
                // A zero step sends position "0" and resets SendPosition, so the next call starts
                // from 0.
                if (sendvalue == 0)
                {
                    SingleSends((servo + 528).ToString(), "0", Math.Round(speed * 4000).ToString());
                    SendPosition = 0;
                    //发送零位
                }
                else
                {
                    SingleSends((servo + 528).ToString(), SendPosition.ToString(), Math.Round(speed * 4000).ToString());
                }
            }
            else
            {
                // Reverse branch, with the same thresholds and a negated value. From 0, -100 sends
                // -5000, and a second -100 sends -10000, encoded in two's complement by
                // SingleSend.
                if ((value == -100 && Math.Abs(SendPosition) == ReadFilejson.NumBer) || (value == -100 && Math.Abs(SendPosition) == (ReadFilejson.NumBer / 2)))
                {
                    sendvalue = (Math.Round(value / 100 * ReadFilejson.NumBer));
                    SendPosition = sendvalue;
                }
                else
                {
                    if (Math.Abs(SendPosition) == ReadFilejson.NumBer)
                    {
                        SendPosition /= 2;
                    }
                    sendvalue = Math.Round(value / 100 * ((ReadFilejson.NumBer) / 2));
                    if (SendPosition < ReadFilejson.NumBer)
                    {
                        SendPosition = sendvalue;
                    }
                    else
                    {
                        SendPosition = -(Math.Abs(SendPosition) + Math.Abs(sendvalue));
                    }
                }
                if (sendvalue == 0)
                {
                    SingleSends((servo + 528).ToString(), "0", Math.Round(speed * 4000).ToString());
                    SendPosition = 0;
                    //发送零位
                }
                else
                {

                    SingleSends((servo + 528).ToString(), SendPosition.ToString(), Math.Round(speed * 4000).ToString());
                }
            }
        }
        #endregion

        /// <summary>
        /// 根据位移，塞子寻找
        /// </summary>
        /// <param name="servoNum"></param>
        /// <param name="len"></param>
        /// <param name="speed"></param>
        public void MoveBaseMent(int servoNum, int len, int speed)
        {
            // Sends the raw count len and speed straight to axis servoNum+528 on every module,
            // with no scaling. speed must stay within 0..65535 to fit the two speed bytes.
            SingleSends((servoNum + 528).ToString(), len.ToString(), speed.ToString());
        }

        /// <summary>
        /// 启动或关闭模块
        /// </summary>
        /// <param name="stop"></param>
        /// <param name="model"></param>
        public void EmergencyStop(bool stop, string model)
        {
            // Per-module version of EmergencyStop. Stopping still resets the shared SendPosition
            // used by all modules.
            if (myLOTList!=null)
            {
                foreach (var item in myLOTList)
                {
                    if (item.name==model)
                    {
                        if (stop)
                        {
                            SendPosition = 0;
                            ModelStop("1297", item);
                        }
                        else
                        {
                            SetControl("1297", item);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 指定模块和轴号
        /// </summary>
        /// <param name="model"></param>
        /// <param name="servoNum"></param>
        /// <param name="len"></param>
        /// <param name="speed"></param>
        public void MoveBaseMent(string model, int servoNum, int len, int speed)
        {
            if (myLOTList!=null)
            {
                foreach (var item in myLOTList)
                {
                    if (item.name==model)
                    {
                        // Sends the raw move only to modules whose name equals model.
                        SingleSends((servoNum + 528).ToString(), len.ToString(), speed.ToString(),item);

                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
    #endregion
}
