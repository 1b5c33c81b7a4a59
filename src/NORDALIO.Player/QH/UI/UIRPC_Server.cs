/*
 * Turns each Send call into a .NET event that carries the server itself as sender, so UI code can
 * call methods while other parts subscribe to events. Most Send methods raise their event
 * synchronously, so every handler finishes, and any exception reaches the caller, before the
 * method returns. SendSetCast and SendTestEmail instead raise their handlers on a thread-pool
 * thread. With no subscribers, a Send call does nothing. SaveEmail, SavePayConfig, TestEmail and
 * SavePW are public delegate fields rather than events, so any code holding the server can replace
 * or invoke them directly.
 */
using System;
using System.Threading.Tasks;
using NORDALIO.Player;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.UI.QH;
using NORDALIO.UI.QH.ConfigSettingUI.Tools;
using NORDALIO.UI.QH.PayMentUI;

namespace NORDALIO.Player.QH.UI
{
    public class UIRPC_Server : IUIRPC_Server, IUI_Server_Ver
    {
        /// <summary>
        /// Carries search text and an optional range as strings; GameSettingSearch fills only
        /// Search and leaves Begin and End null.
        /// </summary>
        public class SearchDto
        {
            public string Begin { get; set; }
            public string End { get; set; }
            public string Search { get; set; }
        }

        /// <summary>
        /// Pairs the game code being edited with its new value: T is decimal for price and int for
        /// sorting, stars and time.
        /// </summary>
        public class GameSettingDto<T>
        {
            public string GameCode { get; set; }
            public T Value { get; set; }
        }

        public void SendChangeGameSettingPrice(string gameCode, decimal price)
        {
            // The ?. reads the delegate once, so a handler unsubscribing on another thread between
            // the check and the call cannot cause a null reference.
            ChangeGameSettingPrice?.Invoke(this, new GameSettingDto<decimal>
            {
                GameCode = gameCode,
                Value = price
            });
        }

        public void SendChangeGameSettingSorting(string gameCode, int sorting)
        {
            ChangeGameSettingSorting?.Invoke(this, new GameSettingDto<int>
            {
                GameCode = gameCode,
                Value = sorting
            });
        }

        public void SendChangeGameSettingStars(string gameCode, int stars)
        {
            ChangeGameSettingStars?.Invoke(this, new GameSettingDto<int>
            {
                GameCode = gameCode,
                Value = stars
            });
        }

        public void SendChangeGameSettingTime(string gameCode, int time)
        {
            ChangeGameSettingTime?.Invoke(this, new GameSettingDto<int>
            {
                GameCode = gameCode,
                Value = time
            });
        }

        public void SendChangeLan(int lan)
        {
            // Event arguments that are plain values, such as the language, voice and category
            // numbers, are passed through unchanged.
            ChangeLan?.Invoke(this, lan);
        }

        public void SendChangeVoice(int voice)
        {

            ChangeVoice?.Invoke(this, voice);
        }

        public void SendClickCategory(int category)
        {

            ClickCategory?.Invoke(this, category);
        }

        public void SendClickCofirmContent()
        {

            // Events with no payload send EventArgs.Empty rather than null, so handlers can read e
            // safely.
            ClickCofirmContent?.Invoke(this, EventArgs.Empty);
        }

        public void SendClickCofirmPay()
        {

            ClickCofirmPay?.Invoke(this, EventArgs.Empty);
        }

        public void SendClickContent(int v)
        {

            ClickContent?.Invoke(this, v);
        }

        public void SendClickExitTool()
        {

            ClickExitTool?.Invoke(this, EventArgs.Empty);
        }

        public void SendClickFavorite(bool favorite)
        {

            ClickFavorite?.Invoke(this, favorite);
        }

        public void SendClickPayType(int arg)
        {

            ClickPayType?.Invoke(this, arg);
        }

        public void SendClickProjected()
        {

            ClickProjected?.Invoke(this, EventArgs.Empty);
        }

        public void SendClickSearch(string str)
        {

            ClickSearch?.Invoke(this, str);
        }

        public void SendClickStop()
        {

            ClickStop?.Invoke(this, EventArgs.Empty);
        }

        public void SendClickTool()
        {

            ClickTool?.Invoke(this, EventArgs.Empty);
        }

        public void SendCloseAllClint()
        {

            CloseAllClint?.Invoke(this, EventArgs.Empty);
        }

        public void SendCloseClint(int v)
        {

            CloseClint?.Invoke(this, v);
        }

        public void SendCloseInputPW()
        {

            CloseInputPW?.Invoke(this, EventArgs.Empty);
        }

        public void SendCloseLocal()
        {

            CloseLocal?.Invoke(this, EventArgs.Empty);
        }

        public void SendCloseSoftWare()
        {

            CloseSoftWare?.Invoke(this, EventArgs.Empty);
        }

        public void SendConfirmInputPW(string pw)
        {

            ConfirmInputPW?.Invoke(this, pw);
        }

        public void SendContentBack(  )
        {

            ContentBack?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The axis index and target value are packed into one AxHandlerDto, because
        /// EventHandler&lt;T&gt; carries a single argument.
        /// </summary>
        public void SendControlAx(int ax, double val)
        {

            ControlAx?.Invoke(this, new AxHandlerDto
            { 
                AxIndex = ax,
                Value = val
            });
        }

        public void SendControlEff(int index, bool val)
        {

            // new(index, val) takes its type from the event, building a Tuple<int, bool> with
            // Item1 set to the index and Item2 to the flag.
            ControlEff?.Invoke(this, new(index, val));
        }

        public void SendDataFirstPage()
        {
            DataFirstPage?.Invoke(this, EventArgs.Empty);
        }

        public void SendDataLastPage()
        {
            DataLastPage?.Invoke(this, EventArgs.Empty);
        }

        public void SendDataNextPage()
        {
            DataNextPage?.Invoke(this, EventArgs.Empty);
        }

        public void SendDataPrevPage()
        {
            DataPrevPage?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The parameters arrive in the order search, begin, end, which differs from the order of
        /// SearchDto's properties, so they are mapped by name.
        /// </summary>
        public void SendDataSearch(string b_search, string b_begin, string b_end)
        {
            DataSearch?.Invoke(this, new SearchDto
            {
                Begin = b_begin,
                Search = b_search, 
                End = b_end
            });
        }

        public void SendGameSettingFirstPage()
        {
            GameSettingFirstPage?.Invoke(this, EventArgs.Empty);
        }

        public void SendGameSettingLastPage()
        {
            GameSettingLastPage?.Invoke(this, EventArgs.Empty);
        }

        public void SendGameSettingNextPage()
        {
            GameSettingNextPage?.Invoke(this, EventArgs.Empty);
        }

        public void SendGameSettingPrevPage()
        {
            GameSettingPrevPage?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only the search text is set, so GameSettingSearch handlers must accept null Begin and
        /// End.
        /// </summary>
        public void SendGameSettingSearch(string str)
        {
            GameSettingSearch?.Invoke(this, new SearchDto
            {
                Search = str
            });
        }

        public void SendInputGameSetting(string fileName)
        {
            InputGameSetting?.Invoke(this, fileName);
        }

        public void SendOutPutGameSetting(string fileName)
        {
            OutPutGameSetting?.Invoke(this, fileName);
        }

        public void SendRebootAllClint()
        {
            RebootAllClint?.Invoke(this, EventArgs.Empty);
        }

        public void SendRebootClint(int index)
        {
            // The client index is passed through as given, with no range check here.
            RebootClint?.Invoke(this, index);
        }

        public void SendRebootLocal()
        {
            RebootLocal?.Invoke(this, EventArgs.Empty);
        }

        public void SendRebootSoftWare()
        {
            RebootSoftWare?.Invoke(this, EventArgs.Empty);
        }

        public void SendSaveEmail(EMailDto dto)
        {
            SaveEmail?.Invoke(this, dto);
        }

        public void SendSavePayConfig(PayConfigDto dto)
        {
            SavePayConfig?.Invoke(this, dto);
        }

        public void SendSavePW(SavePWDto dto)
        {
            SavePW?.Invoke(this, dto);
        }

        public void SendSelectedChair(int v)
        {

            SelectedChair?.Invoke(this, v);
        }

        /// <summary>
        /// Being async void, this returns to the caller at the await, before any handler runs.
        /// Handlers then run on a thread-pool thread, so a handler that touches WPF controls must
        /// marshal to the dispatcher itself. The caller cannot catch a handler's exception.
        /// </summary>
        public async void SendSetCast(bool arg)
        {
            await Task.Run(() =>
            {
                SetCast?.Invoke(this, arg);
            });
        }

        public void SendTabChanged(ETabName currentTab)
        {

            TabChanged?.Invoke(this, currentTab);
        }

        /// <summary>
        /// Runs the TestEmail handlers off the calling thread in the same way as SendSetCast, so
        /// the caller is not blocked while they run.
        /// </summary>
        public async void SendTestEmail(string dto)
        {
            await Task.Run(() =>
            {
                TestEmail?.Invoke(this, dto);
            });
        }

        public void SendUpDate()
        {
            Update?.Invoke(this, EventArgs.Empty);
        }

        public void Test(int v)
        {

            TestEvent?.Invoke(this, v);
        }

        public event EventHandler<GameSettingDto<decimal>> ChangeGameSettingPrice;

        public event EventHandler<GameSettingDto<int>> ChangeGameSettingSorting;
        public event EventHandler<GameSettingDto<int>> ChangeGameSettingStars;
        public event EventHandler<GameSettingDto<int>> ChangeGameSettingTime;
        public event EventHandler<int> ChangeLan;
        /// <summary>
        /// A public field, not an event, so outside code may assign it with =, which drops handlers
        /// already attached.
        /// </summary>
        public EventHandler<EMailDto> SaveEmail;
        public EventHandler<PayConfigDto> SavePayConfig;
        public event EventHandler<int> ChangeVoice;
        public event EventHandler<int> ClickCategory;
        public event EventHandler ClickCofirmContent;
        public event EventHandler ClickCofirmPay;
        public event EventHandler<int> ClickContent;
        public event EventHandler ClickExitTool;
        public event EventHandler<bool> ClickFavorite;
        public event EventHandler<int> ClickPayType;
        public event EventHandler ClickProjected;
        public event EventHandler<string> ClickSearch;
        public event EventHandler ClickStop;
        public event EventHandler ClickTool;
        public event EventHandler CloseAllClint;
        public event EventHandler<int> CloseClint;
        public event EventHandler CloseInputPW;
        public event EventHandler CloseLocal;
        public event EventHandler CloseSoftWare;
        public event EventHandler<string> ConfirmInputPW;
        public event EventHandler ContentBack;
        public event EventHandler<AxHandlerDto> ControlAx;
        public event EventHandler<Tuple<int, bool>> ControlEff;
        public event EventHandler DataFirstPage;
        public event EventHandler DataLastPage;
        public event EventHandler DataNextPage;
        public event EventHandler DataPrevPage;
        public event EventHandler<SearchDto> DataSearch;
        public event EventHandler GameSettingFirstPage;
        public event EventHandler GameSettingLastPage;
        public event EventHandler GameSettingNextPage;
        public event EventHandler GameSettingPrevPage;
        public event EventHandler<SearchDto> GameSettingSearch;
        public event EventHandler<string> InputGameSetting;
        public event EventHandler<string> OutPutGameSetting;

        public event EventHandler RebootAllClint;

        public event EventHandler<int> RebootClint;

        public event EventHandler RebootLocal;

        public event EventHandler RebootSoftWare;

        public event EventHandler<int> SelectedChair;

        public event EventHandler<bool> SetCast;

        public event EventHandler<ETabName> TabChanged;

        /// <summary>
        /// Also a plain delegate field, raised through Task.Run by SendTestEmail.
        /// </summary>
        public EventHandler<string> TestEmail;
        public event EventHandler<int> TestEvent;
        public event EventHandler Update;
        /// <summary>
        /// A plain delegate field like SaveEmail, raised synchronously by SendSavePW.
        /// </summary>
        public EventHandler<SavePWDto> SavePW;




        /// <summary>
        /// ClosePay and the servo commands below use the same pattern: a parameterless Send method
        /// raises its event with EventArgs.Empty.
        /// </summary>
        public event EventHandler ClosePay;
        public void SendClosePay()
        {
            ClosePay?.Invoke(this, EventArgs.Empty);
        }

   
        public event EventHandler ServoDown;
        public void SendServoDown()
        {
            ServoDown?.Invoke(this, EventArgs.Empty);
        }
        
        public event EventHandler ServoUp;

        public void SendServoUp()
        {
            ServoUp?.Invoke(this, EventArgs.Empty);
        }
        
        public event EventHandler ServoOrigin;

        /// <summary>
        /// SendOrigin raises ServoOrigin, so subscribers attach to ServoOrigin even though the
        /// method name drops the Servo prefix.
        /// </summary>
        public void SendOrigin()
        {
            ServoOrigin?.Invoke(this, EventArgs.Empty);
        }
    }
}
