using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace NORDALIO.General.Domain
{
    public static partial class WindowHelper
    {
        #region 显示窗口SW
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;
        #endregion
        #region 按钮枚举

        public static Action<IntPtr, int> AEnum;
        [DllImport("User32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage
        (
            IntPtr hWnd, // handle to destination window 
            int Msg, // message 
            IntPtr wParam, // first message parameter 
            StringBuilder lParam // second message parameter 
        );
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, string lParam);

        [DllImport("user32.dll", EntryPoint = "PostMessage", SetLastError = true)]
        public static extern bool PostMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, StringBuilder lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hwnd, int msg, int wParam, int lParam);
        public static bool IsPointInRect(Point t, Rectangle r)
        {
            bool ret = false;

            if (t.X >= r.Left && t.X <= r.Right && t.Y >= r.Top && t.Y <= r.Bottom)
            {
                ret = true;
            }
            return ret;
        }
        #endregion

        #region 设置窗口样式

        /// <summary>
        /// 替换程序窗口样式
        /// </summary>
        public static void SetWindowStyleLongEx(IntPtr t, params WindowExStyles[] p)
        {
            int style = 0;
            foreach (var item in p)
            {
                style |= (int)item;
            }
            SetWindowLongEx(t, style);
        }
        #region 获取窗口样式
        public static string GetWindowStyleLongStr(IntPtr t)
        {
            int style = GetWindowStyleLong(t);
            string ret = string.Empty;
            foreach (WindowStyles item in Enum.GetValues(typeof(WindowStyles)))
            {
                if ((style & (int)item) > 0)
                {
                    ret += $"{item}|";
                }
            }
            ret = ret.TrimEnd('|');
            return ret;
        }
        /// <summary>
        /// 获取程序窗口样式
        /// </summary>
        public static string GetWindowStyleLongExStr(IntPtr t)
        {
            int style = GetWindowStyleLongEx(t);
            string ret = string.Empty;
            foreach (WindowExStyles item in Enum.GetValues(typeof(WindowExStyles)))
            {
                if ((style & (int)item) > 0)
                {
                    ret += $"{item}|";
                }
            }
            ret = ret.TrimEnd('|');
            return ret;
        }
        #endregion


        #endregion


        public static void DisposeWindow(IntPtr hw)
        {
            try
            {
                string Classname = Api.GetClassName(hw);
                IntPtr hParent = Api.CreateWindowEx(WindowExStyles.WS_EX_LEFT, Classname, "XX", 0, 0, 0, 100, 100,
                    IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, null);
                //设置父窗口
                Api.SetParent(hw, hParent);
                Api.DestroyWindow(hParent);
            }
            catch (Exception t)
            {

            }

        }

        #region 使用Get/SetWindowLongPtr

        /// <summary>
        /// Get the window style for the specified window
        /// </summary>
        /// <param name="hwnd">Window handle</param>
        /// <returns>Window style</returns>
        public static WindowStyles GetWindowStyle(IntPtr hwnd)
        {
            int style = Api.GetWindowLong(hwnd, (int)WindowLongFlags.GWL_STYLE);
            return (WindowStyles)style;
        }

        /// <summary>
        /// Get the window style for the specified window
        /// </summary>
        /// <param name="hwnd">Window handle</param>
        /// <returns>Window style</returns>
        public static string GetWindowStyleStr(IntPtr hwnd)
        {
            WindowStyles style = GetWindowStyle(hwnd);
            List<string> WindowStylesstrs = new List<string>();
            foreach (WindowStyles item in Enum.GetValues(typeof(WindowStyles)))
            {
                if (style.HasFlag(item))
                {
                    WindowStylesstrs.Add(item.ToString());
                }
            }
            return string.Join("|", WindowStylesstrs.ToArray());
        }

        /// <summary>
        /// Retrieves information about the specified window.
        /// The function also retrieves the value at a specified offset into the extra window memory.
        /// </summary>
        /// <param name="hWnd">handle to the window</param>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        public static IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex)
        {
            if (IntPtr.Size == 8)
                return Api.GetWindowLong64(hWnd, nIndex);
            return Api.GetWindowLong32(hWnd, nIndex);
        }

        /// <summary>
        /// Changes an attribute of the specified window.
        /// The function also sets a value at the specified offset in the extra window memory.
        /// </summary>
        /// <param name="hWnd">handle to the window and, indirectly, the class to which the window belongs.</param>
        /// <param name="nIndex">
        /// The zero-based offset to the value to be set. Valid values are in the range zero through the number of bytes of extra window memory, minus the size of an integer. 
        /// To set any other value, specify one of the following values: GWL_EXSTYLE, GWL_HINSTANCE, GWL_ID, GWL_STYLE, GWL_USERDATA, GWL_WNDPROC
        /// </param>
        /// <param name="dwNewLong">The replacement value.</param>
        /// <returns></returns>
        public static IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            if (IntPtr.Size == 8)
                return Api.SetWindowLong64(hWnd, nIndex, dwNewLong);
            return Api.SetWindowLong32(hWnd, nIndex, dwNewLong);
        }

        /// <summary>
        /// 设置新的窗口样式, 相当于 添加样式
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="ws"></param>
        /// <returns></returns>
        public static IntPtr SetWindowStyles(IntPtr hWnd, WindowStyles ws)
        {
            IntPtr style = GetWindowLongPtr(hWnd, (int)WindowLongFlags.GWL_STYLE);
            return SetWindowLongPtr(hWnd, (int)WindowLongFlags.GWL_STYLE, IntPtrEnumHelper.SetFlag(style, ws));
        }

        public static IntPtr UnsetWindowStyles(IntPtr hWnd, WindowStyles ws)
        {
            IntPtr style = GetWindowLongPtr(hWnd, (int)WindowLongFlags.GWL_STYLE);
            return SetWindowLongPtr(hWnd, (int)WindowLongFlags.GWL_STYLE, IntPtrEnumHelper.UnsetFlag(style, ws));
        }
        #endregion

        #region 使用GetWindowLong/SetWindowLong进行设置样式 

        /// <summary>
        /// 获取窗口样式
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public static int GetWindowStyleLong(IntPtr hwnd)
        {
            return Api.GetWindowLong(hwnd, Api.GWL_STYLE);
        }
        /// <summary>
        /// 设置窗口样式
        /// </summary>
        public static void SetWindowStyleLong(IntPtr hwnd, int flag)
        {
            Api.SetWindowLong(hwnd, Api.GWL_STYLE, flag);
        }

        public static bool CheckVisable(IntPtr hw)
        {
            return GetWindowStyle(hw).HasFlag(WindowStyles.WS_VISIBLE);

        }
        /// <summary>
        /// 获取窗口样式ex
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public static int GetWindowStyleLongEx(IntPtr hwnd)
        {
            return Api.GetWindowLong(hwnd, Api.GWL_EXSTYLE);
        }
        /// <summary>
        /// 设置窗口样式ex
        /// </summary>
        public static void SetWindowLongEx(IntPtr hwnd, int flag)
        {
            Api.SetWindowLong(hwnd, Api.GWL_EXSTYLE, flag);
        }

        /// <summary>
        /// 设置为工具窗口
        /// </summary>
        public static void SetToolWindow(IntPtr hwnd)
        {
            int style = GetWindowStyleLong(hwnd);
            //http://msdn.microsoft.com/en-us/library/ms632600(VS.85).aspx#window_features
            //可以按位于style
            //WS_BORDER边框
            style &= (~0x00800000);
            //WS_CAPTION标题栏
            style &= (~0x00C00000);
            //WS_THICKFRAME可调整大小的边框
            style &= (~0x00040000);
            //WS_MAXIMIZEBOX大化框
            style &= (~0x00010000);
            //WS_MINIMIZEBOX最小化框
            style &= (~0x00020000);
            //WS_SYSMENU系统菜单窗口
            style &= (~0x00080000);

            //设置new style 
            SetWindowStyleLong(hwnd, style);


            style = GetWindowStyleLongEx(hwnd);
            //WS_EX_DLGMODALFRAME双边框
            style &= (~0x00000001);
            //WS_EX_APPWINDOW让一个可见的图标任务
            style &= (~0x00040000);
            //WS_EX_WINDOWEDGE生成一个3 d边界
            style &= (~0x00000100);
            //WS_EX_CLIENTEDGE凹陷边框
            style &= (~0x00000200);

            //设置new style 
            SetWindowLongEx(hwnd, style);
        }

        /// <summary>
        /// 设置游戏窗口样式
        /// </summary>
        public static void SetGameWindow(IntPtr hwnd)
        {
            TopShowWindow(hwnd);
            int style = GetWindowStyleLong(hwnd);
            //http://msdn.microsoft.com/en-us/library/ms632600(VS.85).aspx#window_features
            //可以按位于style
            //WS_BORDER边框
            style &= (~0x00800000);
            //WS_CAPTION标题栏
            style &= (~0x00C00000);
            //WS_THICKFRAME可调整大小的边框
            style &= (~0x00040000);
            //WS_MAXIMIZEBOX大化框
            style &= (~0x00010000);
            //WS_MINIMIZEBOX最小化框
            style &= (~0x00020000);
            //WS_SYSMENU系统菜单窗口
            style &= (~0x00080000);

            //设置new style 
            SetWindowStyleLong(hwnd, style);


            style = GetWindowStyleLongEx(hwnd);
            //WS_EX_DLGMODALFRAME双边框
            style &= (~0x00000001);
            //WS_EX_APPWINDOW让一个可见的图标任务
            style &= (~0x00040000);
            //WS_EX_WINDOWEDGE生成一个3 d边界
            style &= (~0x00000100);
            //WS_EX_CLIENTEDGE凹陷边框
            style &= (~0x00000200);

            //设置new style 
            SetWindowLongEx(hwnd, style);
        }
        #endregion

        #region 获取鼠标点
        /// <summary>
        /// 鼠标移动到指定点
        /// </summary>
        public static void MoveMouse(int x, int y)
        {
            Api.mouse_event(Api.MOUSEEVENTF_MOVE + Api.MOUSEEVENTF_ABSOLUTE, x * 65535 / Math.Max(1, Api.GetSystemMetrics(Api.SM_CXSCREEN) - 1), y * 65535 / Math.Max(1, Api.GetSystemMetrics(Api.SM_CYSCREEN) - 1), 0, 0);
        }
        public static void SetWindowSize(IntPtr win, Rectangle tr, bool location = true, bool rect = true)
        {
            uint SWP_NOMOVE = 0x0002;//不改变位置(保持原有位置)
            uint SWP_NOSIZE = 0x0001;//不改变大小
            uint flags = 0;
            if (!location)
                flags += SWP_NOMOVE;
            if (!rect)
                flags += SWP_NOSIZE;

            Api.SetWindowPos(win, 0, tr.X, tr.Y, tr.Width, tr.Height, flags);
        }

        /// <summary>
        /// 返回指定点处的窗口，该窗口由鼠标指针位置确定
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetWindowFromPoint()
        {
            return Api.WindowFromPoint(GetCursorPos());
        }
        /// <summary>
        /// 获取当前鼠标窗口的坐标
        /// </summary>
        /// <returns></returns>
        public static POINT GetCursorPos()
        {
            if (Api.GetCursorPos(out POINT pt))
            {
                return pt;
            }
            throw new Exception();
        }
        /// <summary>
        /// 将窗口移动到当前Active窗口 的上层，但不显示
        /// </summary>
        /// <param name="BActHwnd"></param>
        public static void TopShowWindow(IntPtr BActHwnd)
        {
            Api.SwitchToThisWindow(BActHwnd, true);
        }
        /// <summary>
        /// 将窗口移动到指令窗口之上， 但不显示窗口
        /// </summary>
        /// <param name="BActHwnd"></param>
        public static void TopMost(IntPtr BActHwnd)
        {
            if (BActHwnd == IntPtr.Zero)
            {
                return;
            }
            Api.SetWindowPos(BActHwnd, IntPtr.Zero, 0, 0, 0, 0, 0x0003);
        }
        /// <summary>
        /// 最小化指定窗体
        /// </summary>
        /// <param name="BActHwnd"></param>
        public static void Minimize(IntPtr BActHwnd)
        {
            if (BActHwnd == IntPtr.Zero)
            {
                return;
            }
            Api.ShowWindow(BActHwnd, Api.SW_MINIMIZE);
        }
        /// <summary>
        /// 设置光标到指定坐标
        /// </summary>
        public static void SetCursorPos(Point t)
        {
            Api.SetCursorPos(t.X, t.Y);
        }

        /// <summary>
        /// 设置光标到指定坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void SetCursorPos(int x, int y)
        {
            Api.SetCursorPos(x, y);
        }
        #endregion

        #region 获取像素点颜色 #起始点+偏移量
        /// <summary>
        /// 获取从起始点按偏移量排列的一组点的颜色
        /// </summary>
        /// <param name="Hwnd">窗口句柄</param>
        /// <param name="PStar">获取颜色起始位置</param>
        /// <param name="lenth">长度</param>
        /// <param name="dx">向x方向的偏移量</param>
        /// <param name="dy">向y方向的偏移量</param>
        /// <returns></returns>
        public static int[] GetPointColorBar(IntPtr Hwnd, Point PStar, int lenth, int dx = 1, int dy = 0)
        {
            IntPtr Hdc = Api.GetDC(Hwnd);
            int[] ints = new int[lenth];
            for (int i = 0; i < lenth; i++)
            {
                ints[i] = (int)Api.GetPixel(Hdc, PStar.X, PStar.Y);
                PStar.Offset(dx, dy);
            }
            Api.ReleaseDC(Hwnd, Hdc);
            return ints;
        }


        /// <summary>
        /// 获取一个点的颜色
        /// </summary>
        /// <param name="Hwnd">窗口句柄</param>
        /// <param name="p">点of窗口位置</param>
        /// <returns>失败：-1</returns>
        public static int GetPointColor(IntPtr Hwnd, Point p)
        {
            try
            {
                IntPtr Hdc = Api.GetDC(Hwnd);
                int color = (int)Api.GetPixel(Hdc, p.X, p.Y);
                Api.ReleaseDC(Hwnd, Hdc);
                return color;
            }
            catch
            {
                return -1;
            }
        }
        #endregion

        #region 关闭任务栏
        /// <summary>
        /// 隐藏任务栏
        /// </summary>
        public static void HideTask(bool isHide)
        {
            try
            {
                IntPtr taskBar = Api.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Shell_TrayWnd", null);  //任务栏是名为“Shell_TrayWnd”的窗体
                IntPtr startButton = Api.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Button", null);    //开始按钮是名为“Button”的窗体
                IntPtr startButton2 = Api.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Shell_SecondaryTrayWnd", null);//副屏任务栏是名为“Shell_SecondaryTrayWnd”的窗体
                if (isHide)
                {
                    Api.ShowWindow(taskBar, SW_HIDE); //隐藏任务栏
                    Api.ShowWindow(startButton, SW_HIDE); //隐藏任务栏开始按钮
                    Api.ShowWindow(startButton2, SW_HIDE);//隐藏
                }
                else
                {
                    Api.ShowWindow(taskBar, SW_SHOWNORMAL); //显示任务栏
                    Api.ShowWindow(startButton, SW_SHOWNORMAL); //显示任务栏开始按钮
                    Api.ShowWindow(startButton2, SW_SHOWNORMAL);//显示
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 窗口绑定方法
        /// <summary>
        /// 将指定窗口句柄的子体移动到指定位置
        /// </summary>
        /// <param name="t"></param>
        /// <param name="p"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public static void ResizeControl(IntPtr t, IntPtr p, int dx, int dy, int w, int h)
        {
            Api.SetWindowPos(t, 0, dx, dy, w, h, 0x0020);
        }
        /// <summary>
        /// 根据名字绑定窗口，并设置窗体位置到指定位置
        /// </summary>
        /// <param name="name"></param>
        /// <param name="p"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        public static IntPtr Bandle(string name, IntPtr p, int dx, int dy, int w, int h)
        {
            IntPtr t = Bandle(name, p);
            ResizeControl(t, p, dx, dy, w, h);

            return t;
        }

        /// <summary>
        /// 根据名字绑定窗口
        /// </summary>
        /// <param name="name"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static IntPtr Bandle(string name, IntPtr p)
        {
            //获取窗口句柄
            IntPtr t = FindWindow(null, name);
            if (t == IntPtr.Zero)
            {
                return t;
            }
            Bandle(t, p);
            return t;
        }
        /// <summary>
        /// 根据句柄绑定窗口
        /// </summary>
        /// <param name="PH"></param>
        /// <param name="p"></param>
        public static void Bandle(IntPtr PH, IntPtr p)
        {
            Api.SetParent(PH, p);
        }


        /// <summary>
        /// 根据窗口名字关闭窗口
        /// </summary>
        /// <param name="name"></param>
        public static void CloseWindow(string name)
        {
            while (true)
            {
                IntPtr t = Api.FindWindow(null, name);
                if (t == IntPtr.Zero)
                {
                    return;
                }
                Api.SendMessage(t, 0x10, 0, 0);
                Thread.Sleep(200);
            }

        }

        /// <summary>
        /// 根据窗口句柄关闭窗口
        /// </summary>
        /// <param name="w"></param>
        public static void CloseWindow(IntPtr w)
        {
            Api.SendMessage(w, 0x10, 0, 0);
        }
        /// <summary>
        /// 给指定句柄发送消息
        /// </summary>
        /// <param name="t"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public static int SetWindowText(IntPtr t, string s)
        {
            return SendMessage(t, Api.WM_SETTEXT, IntPtr.Zero, s);
        }
        /// <summary>
        /// 发送消息到指定窗口句柄内，并获取回应
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public static string GetWindowTextMessage(IntPtr t)
        {

            StringBuilder title = new StringBuilder(512);

            Api.SendMessage(t, Api.WM_GETTEXT, title.Capacity, title);
            return title.ToString();
        }

        /// <summary>
        /// 获取窗口大小
        /// </summary>
        /// <param name="t">目标窗口</param>
        /// <returns>LTWH格式</returns>
        public static Rectangle GetWindowRect(IntPtr t)
        {
            Api.RECT r;
            Api.GetWindowRect(t, out r);
            return new Rectangle(r.left, r.top, r.right - r.left, r.bottom - r.top);
        }
        /// <summary>
        /// 获取窗口类名 
        /// </summary>
        public static string GetWindowClassName(IntPtr t)
        {
            StringBuilder ClassName = new StringBuilder(512);
            Api.GetClassName(t, ClassName, ClassName.Capacity);
            return ClassName.ToString();
        }

        public static string GetWindowText(IntPtr t)
        {
            StringBuilder buf = new StringBuilder(512);
            Api.GetWindowText(t, buf, buf.Capacity);
            return buf.ToString();
        }
        /// <summary>
        /// 选择组合框
        /// </summary>
        public static void SelectComboBox(IntPtr h, List<string> tl)
        {
            StringBuilder buf = new StringBuilder();
            int count = Api.SendMessage(h, Api.CB_GETCOUNT, 0, 0);
            for (int i = 0; i < count; i++)
            {
                buf = new StringBuilder(Api.SendMessage(h, Api.CB_GETLBTEXTLEN, i, 0) + 1);
                Api.SendMessage(h, Api.CB_GETLBTEXT, i, buf);

                if (tl.FindIndex(o => o == buf.ToString()) >= 0)
                {
                    SetComboBox(h, i);
                    return;
                }
            }
        }
        /// <summary>
        /// 设置复选框选中状态
        /// </summary>
        /// <param name="h"></param>
        /// <param name="c"></param>
        static void SetCheckBox(IntPtr h, bool c)
        {
            Api.SendMessage(h, Api.BM_SETCHECK, c ? Api.BST_CHECKED : Api.BST_UNCHECKED, 0);
        }
        /// <summary>
        /// 选择组合框 
        /// </summary>
        /// <param name="h">句柄</param>
        /// <param name="c">索引</param>
        public static void SetComboBox(IntPtr h, int c)
        {
            Api.SendMessage(h, Api.CB_SETCURSEL, c, 0);
        }



        /// <summary>
        /// 枚举所有窗口
        /// </summary>
        public static void ENumAll()
        {
            Api.EnumWindows((o, t) =>
            {
                AEnum?.Invoke(o, t);
                return true;
            }, 0);
        }


        /// <summary>
        /// 检测指定窗口是否属于指定程序
        /// </summary>
        public static bool Check(string pname, IntPtr hwnd)
        {
            return Process.GetProcessById(GetProcessPID(hwnd)).ProcessName == pname;
        }
        public static bool Check(IntPtr hwnd, params string[] pname)
        {
            string PName = System.Diagnostics.Process.GetProcessById(GetProcessPID(hwnd)).ProcessName;
            foreach (var pn in pname)
            {
                if (PName == pn)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获取程序Id
        /// </summary>
        public static int GetProcessPID(IntPtr hwnd)
        {
            Api.GetWindowThreadProcessId(hwnd, out int processID);
            return processID;
        }
        /// <summary>
        /// 获取指定窗口的进程
        /// </summary>
        public static Process GetProcess(IntPtr hwnd)
        {
            return Process.GetProcessById(GetProcessPID(hwnd));
        }
        /// <summary>
        /// 点击按钮
        /// </summary>
        /// <param name="h"></param>
        public static void ClickBtn(IntPtr h)
        {
            try
            {
                Api.SendMessage(h, 0x00F5, 0, 0);
            }
            catch
            {
            }
        }


        /// <summary>
        /// 点击窗口指定按钮
        /// </summary>
        /// <param name="window">指定句柄子窗口名称</param>
        /// <param name="btnText">指定btn文本</param>
        /// <param name="deep">搜寻深度</param>
        /// <param name="clickTimce">点击次数</param>
        public static IntPtr ClickWindowBtn(IntPtr window, string btnText, int deep = 1, int clickTimce = 3)
        {

            try
            {
                IntPtr BtnPtr = EnumFindWindow(window, winPtr =>//找到按钮句柄
                {
                    StringBuilder sbText = new StringBuilder(512);
                    StringBuilder sbWinTitle = new StringBuilder(512);
                    StringBuilder sbBtnClassName = new StringBuilder(512);

                    Api.SendMessage(winPtr, Api.WM_GETTEXT, sbText.Capacity, sbText);
                    Api.GetWindowText(winPtr, sbWinTitle, sbWinTitle.Capacity); //窗口标题
                    Api.GetClassName(winPtr, sbBtnClassName, sbBtnClassName.Capacity); //按钮类名
                    var windowTitle = sbWinTitle.ToString();//窗口标题
                    var btnClassName = sbBtnClassName.ToString();//获按钮类名
                    var text = sbText.ToString(); //获取按钮文本

                    if (btnClassName == "Button" &&
                        text.Equals(btnText, StringComparison.OrdinalIgnoreCase))
                        return true;
                    return false;
                }, deep);
                if (BtnPtr == IntPtr.Zero)
                {
                    Console.WriteLine($"ClickWindowBtn_Button not found" + btnText);
                    return IntPtr.Zero;
                }

                Console.WriteLine($"ClickWindowBtn_Find button{BtnPtr}" + $"Click on the{clickTimce}time");
                for (int i = 0; i < clickTimce; i++)
                {
                    SendMessage(BtnPtr, 0x00F5, 0, 0);
                }
                return BtnPtr;
            }
            catch (Exception t)
            {
                Console.WriteLine($"ClickWindowBtn_error{t}");
            }
            return IntPtr.Zero;

        }

        /// <summary>
        /// 对枚举的IntPtr做扩展操作.
        /// IntPtr 为指针类型, 可以直接调用这些方法
        /// </summary>
        public static class IntPtrEnumHelper
        {
            /// <summary>
            /// 判断是否包含枚举中指定值.
            /// </summary>
            /// <param name="val">IntPtr枚举值</param>
            /// <param name="flag">待对比的枚举值</param>
            /// <returns>IntPtr类型的枚举若包含指定枚举值,返回<c>true</c>否则返回<c>false</c></returns>
            public static bool HasFlags(IntPtr val, Object flag)
            {
                return EnumHelper.HasFlag(val.ToInt64(),Convert.ToInt64(flag));
            }

            /// <summary>
            /// 设置IntPtr类型的枚举值指定枚举部分的值
            /// </summary>
            /// <param name="val">IntPtr类型的枚举值</param>
            /// <param name="flag">待设置枚举类型的值</param>
            /// <returns>设置好的IntPtr类型的枚举值</returns>
            public static IntPtr SetFlag(IntPtr val, Object flag)
            {
                return new IntPtr(EnumHelper.SetFlag(val.ToInt64(),Convert.ToInt64(flag)));
            }

            /// <summary>
            /// 删除IntPtr类型的枚举值包含的指定枚举部分
            /// </summary>
            /// <param name="val">IntPtr类型的枚举值</param>
            /// <param name="flag">待删除的IntPtr类型的枚举值</param>
            /// <returns>删除指定枚举部分后的IntPtr类型的枚举值</returns>
            public static IntPtr UnsetFlag(IntPtr val, Object flag)
            {
                return new IntPtr(EnumHelper.UnsetFlag(val.ToInt64(),Convert.ToInt64(flag)));
            }
        }

        /// <summary>
        /// 对所有的Enum做扩展操作.
        /// (这是个很大的F,但是没有更好的办法,由于onum并没有方法定义,无法转换),应用参考IntPtrEnumHelper
        /// </summary>
        public static class EnumHelper
        {
            public static bool HasFlag(Int64 val, long flag)
            {
                return (val & flag) == flag;
            }

            /// <summary>
            /// 设置枚举类型的值指定枚举部分的值
            /// </summary>
            /// <param name="val">待设置的支持位运算的枚举值</param>
            /// <param name="flag">待设置的支持位运算的枚举部分</param>
            /// <returns>设置好的枚举值</returns>
            public static long SetFlag(Int64 val, long flag)
            {
                return val | flag;
            }

            /// <summary>
            /// 删除枚举值包含的指定枚举部分
            /// </summary>
            /// <param name="val">待删除的支持位运算的枚举值</param>
            /// <param name="flag">待删除的支持位运算的枚举部分</param>
            /// <returns>删除指定枚举部分后的枚举值</returns>
            public static long UnsetFlag(Int64 val, long flag)
            {
                return val & ~flag;
            }
        }
        #endregion


    }
}
