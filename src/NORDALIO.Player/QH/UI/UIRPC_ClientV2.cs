/*
 * Extends UIRPC_Client for the second content-details screen. The constructor hands every shared
 * control and view model to the base class, then swaps in the ContentDetailsV2 control. InitUI,
 * run through the base UIInvoke wrapper, binds each control to its view model, places the message
 * window in the app's view list and initialises the cast screen. Online counts go to both the
 * content handler and the app, and chair selection goes only to the V2 content handler.
 */
using System.Windows;
using System.Windows.Controls;
using Volo.Abp.ObjectMapping;

using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.EMuns;
using NORDALIO.Player.UI.Tools;
using NORDALIO.UI.QH;
using NORDALIO.UI.QH.ConfigSettingUI;
using NORDALIO.UI.QH.ConfigSettingUI.Tools;
using NORDALIO.UI.QH.DetailsUI;
using NORDALIO.UI.QH.EMC;
using NORDALIO.UI.QH.MainUI;
using NORDALIO.UI.QH.PayMentUI;
using NORDALIO.UI.QH.ProcessUI;
using NORDALIO.UI.QH.Pub;
using NORDALIO.Player.QH.UI.CastScreen;

namespace NORDALIO.Player.QH.UI
{
    public class UIRPC_ClientV2 : UIRPC_Client
    {
        public UIRPC_ClientV2(ContentDetailsV2 c_ContentV2, MainWindow c_main, MessageWin c_Msg, MessageVM vm_Msg, PayMentInfo c_payment, USBCamera c_CastScreen, PayMentVM vm_payment, MainVM vm_App, Setting_DataVM vm_data, MainPage_VBox c_Initial, MainPageVM vm_Initial, ContentDetails c_Content, ContentDetailsVM vm_content, ProcessInfo_VBox c_progress, ProgressVM vm_progress, ProgressUI ui_progress, ToolInfo c_tool, EMCView c_EMC, ToolVMBase vm_tool, Setting_ControlVM vm_control, PayMentVMHandler ui_Payment, MainPageVMHandler ui_Main, Setting_VersionVM vm_Version, IObjectMapper mapper, ICastScreen vm_CastScreen, Setting_PriceVM vm_Price, Setting_EmailVM vm_Email, Setting_PayVM vm_Pay, Tool_InputPW c_inputpw, Tool_InputPWVM vm_inputpw, Setting_SystemVM vm_sys, ContentDetailsVMHandler ui_content) : base(c_main, c_Msg, vm_Msg, c_payment, c_CastScreen, vm_payment, vm_App, vm_data, c_Initial, vm_Initial, c_Content, vm_content, c_progress, vm_progress, ui_progress, c_tool, c_EMC, vm_tool, vm_control, ui_Payment, ui_Main, vm_Version, mapper, vm_CastScreen, vm_Price, vm_Email, vm_Pay, c_inputpw, vm_inputpw, vm_sys, ui_content)
        {
            // This overwrites the c_Content assigned by the base constructor, so the DataContext
            // binding in InitUI lands on the V2 control.
            this.c_Content = c_ContentV2;
        }

        public override void InitUI()
        {
            UIInvoke(() =>
            {
                c_Main.DataContext = vm_Main;

                c_Content.DataContext = vm_Detail;
                c_Payment.DataContext = vm_Payment;
                c_Progress.DataContext = vm_Progress;
                c_Tool.DataContext = vm_Tool;
                c_Msg.DataContext = vm_Msg;
                // Slot 1 of vm_App.views is replaced with the message window, so views must
                // already hold at least two entries or the indexer throws.
                vm_App.views[1] = c_Msg;
                // The cast screen reads its size and frame rate here, after the controls are bound
                // and before anything calls Run on it.
                vm_CastScreen.Init();
            }
            );
        }

        public override void SetOnline(int num, bool connected)
        {
            // The content handler is updated outside UIInvoke, while the app-level online state is
            // set inside it.
            ui_Content.SetOnlinePeople(num, connected);
            UIInvoke(() =>
            {
                ui_App.SetOnline(num, connected);
            }
           );
        }

        /// <summary>
        /// ui_Content must be a ContentDetailsVMHandlerV2, because the as cast gives null for any
        /// other type and the call then throws NullReferenceException.
        /// </summary>
        public override void SetSelectedChair( int chair,bool s)
        {
            (ui_Content as ContentDetailsVMHandlerV2).SetSelectedPeople(chair, s);
        }
    }
}
