/*
 * Turns calls on the UI-facing interfaces (password, version, logo, game loading, progress,
 * payment, network) into changes on WPF views and view models, so callers never touch controls
 * directly. Navigation works by putting controls into numbered slots of vm_App.views: slot 0 takes
 * the EMC view, slot 1 the message window, slot 2 progress or password input, slots 3 and 4 the
 * main, details, payment, tool or cast views, and default or null empties a slot. Most single
 * property changes go through RS on a view model, while view swaps and image loading run inside
 * UIInvoke on the window's dispatcher thread. Games are kept in pages of 8, so a flat game index
 * is split into a page and a slot. InitUI binds each view to its view model and is meant to run
 * before the other calls.
 */
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Timer = System.Timers.Timer;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.Utils;
using NORDALIO.Player.Services.Connects;
using NORDALIO.UI.QH.MainUI;
using NORDALIO.UI.QH;
using System.IO.Ports;
using NORDALIO.UI.QH.DetailsUI;
using NORDALIO.UI.QH.PayMentUI;
using NORDALIO.UI.QH.ProcessUI;
using NORDALIO.UI.QH.Pub;
using System.Windows.Threading;
using NORDALIO.UI.QH.ConfigSettingUI;
using Volo.Abp.ObjectMapping;
using NORDALIO.UI.QH.ConfigSettingUI.Tools;
using NORDALIO.UI.QH.EMC;
using NORDALIO.Player.UI.Tools;
using System.ComponentModel.DataAnnotations;
using NORDALIO.Player.QH.UI.CastScreen;
using MimeKit;
using Volo.Abp.BackgroundWorkers;
using MailKit;
using NORDALIO.Player.Services;

namespace NORDALIO.Player.QH.UI
{
    public partial class UIRPC_Client : IUIInit, IUI_Client_PassWord, IUI_Client_Ver, IUI_Client_Logo, IUI_Client_LoadGames, IUI_Client_ShowProcess, IUI_Client_Pay, IUI_Client_Net
    {
        /// <summary>
        /// Main window; its Dispatcher is the thread that UIInvoke runs work on.
        /// </summary>
        protected readonly FrameworkElement c_App;

        protected readonly MessageWin c_Msg;

        protected readonly MessageVM vm_Msg;

        protected readonly FrameworkElement c_CastScreen;

        protected FrameworkElement c_Content;

        protected readonly FrameworkElement c_Main;

        protected readonly FrameworkElement c_Payment;

        protected readonly FrameworkElement c_Progress;

        protected readonly FrameworkElement c_Tool;
        protected readonly FrameworkElement c_EMC;

        protected readonly IObjectMapper mapper;

        /// <summary>
        /// Receives the mapped game list from LoadGames and the online states from SetOnline.
        /// </summary>
        protected readonly MainPageVMHandler ui_App;


        protected readonly NORDALIO.Player.UI.Tools.Setting_VersionVM vm_Version;

        protected readonly ContentDetailsVMHandler ui_Content;

        protected readonly PayMentVMHandler ui_Payment;

        protected readonly ProgressUI ui_Progress;

        protected readonly MainVM vm_App;
        protected readonly NORDALIO.Player.UI.Tools.Setting_DataVM vm_Data;

        protected readonly ICastScreen vm_CastScreen;

        protected readonly NORDALIO.Player.UI.Tools.Setting_PriceVM vm_Price;
        protected readonly NORDALIO.Player.UI.Tools.Setting_EmailVM vm_Email;

        protected readonly Setting_PayVM vm_Pay;

        protected readonly Tool_InputPW c_Inputpw;
        protected readonly Tool_InputPWVM vm_Inputpw;
        protected readonly Setting_SystemVM vm_Sys;

        protected readonly ContentDetailsVM vm_Detail;

        protected readonly MainPageVM vm_Main;

        protected readonly PayMentVM vm_Payment;

        protected readonly ProgressVM vm_Progress;

        protected readonly ToolVMBase vm_Tool;
        protected readonly NORDALIO.Player.UI.Tools.Setting_ControlVM vm_Control;

        /// <summary>
        /// Image cache keyed by the exact path string. GetImg fills it and FreashImgCache empties
        /// it, so the same path loads only once until the cache is cleared.
        /// </summary>
        private ConcurrentDictionary<string, System.Windows.Media.ImageSource> imgs = new ConcurrentDictionary<string, ImageSource>();

        /// <summary>
        /// Only stores the injected views, view models and handlers; nothing is bound until InitUI
        /// runs.
        /// </summary>
        public UIRPC_Client(MainWindow c_main,
            MessageWin c_Msg,
            MessageVM vm_Msg,
            PayMentInfo c_payment,
            CastScreen.USBCamera c_CastScreen,
            PayMentVM vm_payment, MainVM vm_App, NORDALIO.Player.UI.Tools.Setting_DataVM vm_data,
            MainPage_VBox c_Initial, MainPageVM vm_Initial, ContentDetails c_Content, ContentDetailsVM vm_content, ProcessInfo_VBox c_progress, ProgressVM vm_progress, ProgressUI ui_progress, ToolInfo c_tool,
            EMCView c_EMC,
            ToolVMBase vm_tool,
            NORDALIO.Player.UI.Tools.Setting_ControlVM vm_control,
            PayMentVMHandler ui_Payment,
            MainPageVMHandler ui_Main,
            NORDALIO.Player.UI.Tools.Setting_VersionVM vm_Version,
            IObjectMapper mapper,
            ICastScreen vm_CastScreen,
            NORDALIO.Player.UI.Tools.Setting_PriceVM vm_Price,
            NORDALIO.Player.UI.Tools.Setting_EmailVM vm_Email,
            Setting_PayVM vm_Pay,
            Tool_InputPW c_inputpw,
            NORDALIO.UI.QH.ConfigSettingUI.Tools.Tool_InputPWVM vm_inputpw,
            NORDALIO.UI.QH.ConfigSettingUI.Tools.Setting_SystemVM vm_sys,
            ContentDetailsVMHandler ui_content)
        {
            c_App = c_main;
            this.c_Msg = c_Msg;
            this.vm_Msg = vm_Msg;
            this.c_Payment = c_payment;
            this.vm_Payment = vm_payment;
            this.vm_App = vm_App;
            this.vm_Data = vm_data;
            this.c_Main = c_Initial;
            this.vm_Main = vm_Initial;
            this.c_Content = c_Content;
            this.vm_Detail = vm_content;
            this.c_Progress = c_progress;
            this.vm_Progress = vm_progress;
            this.ui_Progress = ui_progress;
            this.c_Tool = c_tool;
            this.vm_Tool = vm_tool;
            this.vm_Control = vm_control;
            this.ui_Payment = ui_Payment;
            this.ui_App = ui_Main;
            this.vm_Version = vm_Version;
            this.mapper = mapper;
            this.vm_CastScreen = vm_CastScreen;
            this.vm_Price = vm_Price;
            this.vm_Email = vm_Email;
            this.vm_Pay = vm_Pay;
            this.c_Inputpw = c_inputpw;
            this.vm_Inputpw = vm_inputpw;
            this.vm_Sys = vm_sys;
            this.ui_Content = ui_content;
            // The cast screen is used both as a view model and as a view, so the injected
            // ICastScreen must also be a FrameworkElement, or this cast throws
            // InvalidCastException.
            this.c_CastScreen = (FrameworkElement)vm_CastScreen;
            this.c_EMC = c_EMC;
        }
        /// <summary>
        /// 设置指定游戏索引为焦点
        /// </summary>
        /// <param name="index"></param>
        public void FlashCurrentPageGame(int index)
        {
            // Clamps the slot to the last game on the current page: with 5 games on the page,
            // index 7 becomes 4.
            index = Math.Min(vm_Main.Bind_Games[vm_Main.GameLs_index].Games.Count() - 1, index);
            // Turns the page-local slot into the flat index FlashGame expects: page 2, slot 4
            // gives 2 * 8 + 4 = 20.
            var rindex = index + vm_Main.GameLs_index * 8;
            FlashGame(rindex);
        }
        /// <summary>
        /// Clears every selection first, so at most the one game chosen below stays selected across
        /// all pages.
        /// </summary>
        public void FlashGame(int index)
        {
            foreach (var item in vm_Main.Bind_Games)
            {
                foreach (var k in item.Games)
                {
                    if (k.Selected)
                    {
                        k.RS(o => o.Selected, false);
                    }
                }
            }

            // Flat index 19 splits into page 19 / 8 = 2 and slot 19 % 8 = 3.
            var page = index / 8;//外
            var slot = index % 8;//内
            // The page index is only re-raised when the page really changes, so moving inside a
            // page does not trigger a page switch.
            if (vm_Main.GameLs_index != page)
            {
                vm_Main.RS(o => o.GameLs_index, page);
            }
            vm_Main.RS(o => o.Bind_Index, slot);

            // Reads the GameLs_index and Bind_Index just set. If the slot lies beyond the number
            // of games on that page, the list indexer throws.
            vm_Main.Bind_Games[vm_Main.GameLs_index].Games[vm_Main.Bind_Index].RS(o => o.Selected, true);

        }
        /// <summary>
        /// Only false has an effect: it clears the selection on all pages. True leaves everything
        /// as it is.
        /// </summary>
        public void FlashGame(bool enable)
        {
            if (enable == false)
            {
                vm_Main.Bind_Games.ForEach(o =>
                {
                    o.Games.ForEach(k =>
                    {
                        if (k.Selected)
                        {
                            k.RS(t => t.Selected, false);
                        }
                    });
                });

            }
        }
        /// <summary>
        /// Maps each loaded DTO to a GameDto and attaches its image from the cache.
        /// </summary>
        public void LoadGames(params GameLoadDto[] pics)
        {
            var arr = pics.Select(p =>
            {
                GameDto dto = mapper.Map<GameLoadDto, GameDto>(p);
                // The image is fetched inside UIInvoke, so an ImageSource created here is created
                // on the dispatcher thread that the bound views use.
                UIInvoke(() =>
                {
                    dto.Img = GetImg(p.Img);
                });
                return dto;
            }).ToArray();
            ui_App.LoadGames(arr);
        }
        /// <summary>
        /// Moves the selection x games back across page boundaries; an empty or null game list does
        /// nothing.
        /// </summary>
        public void SelectLeftGame(int x)
        {
            if (vm_Main.Bind_Games == null || vm_Main.Bind_Games.Count() <= 0)
            {
                return;
            }
            // With nothing selected (-1), the slot is set to 0 directly, without RS, before the
            // step is computed.
            if (vm_Main.Bind_Index == -1)
            {
                vm_Main.Bind_Index = 0;
            }


            // CurrentIndex is compared with the flat index FlashGame takes. Clamping at 0 means
            // CurrentIndex 3 with x = 5 lands on game 0.
            var ind = Math.Max(0, vm_Main.CurrentIndex - x);
            // At the first game the index does not change, so no re-selection happens.
            if (ind != vm_Main.CurrentIndex)
            {
                FlashGame(ind);
            }
        }
        /// <summary>
        /// Same as SelectLeftGame, but it steps forward and stops at the last game over all pages.
        /// </summary>
        public void SelectRightGame(int x)
        {
            if (vm_Main.Bind_Games == null || vm_Main.Bind_Games.Count() <= 0)
            {
                return;
            }
            if (vm_Main.Bind_Index == -1)
            {
                vm_Main.Bind_Index = 0;
            }


            // The upper bound is the total game count minus one: pages of 8 and 3 games give 11
            // games, so CurrentIndex 9 plus 3 stops at 10.
            var ind = Math.Min(vm_Main.Bind_Games.Sum(o => o.Games.Count) - 1, vm_Main.CurrentIndex + x);
            if (ind != vm_Main.CurrentIndex)
            {
                FlashGame(ind);
            }
        }
        public void SetFavorite(bool e)
        {
            // The two flags are always opposite, so exactly one of the favorite and not-favorite
            // icons shows. The fields are set directly and then announced by name below.
            vm_Detail.b_Favorite = e ? Visibility.Visible : Visibility.Collapsed;
            vm_Detail.b_Favorite_N = e ? Visibility.Collapsed : Visibility.Visible;
            vm_Detail.RS(nameof(ContentDetailsVM.b_Favorite));
            vm_Detail.RS(nameof(ContentDetailsVM.b_Favorite_N));
        }
        public virtual void SetSelectedChair(int chair, bool s)
        {
            ui_Content.SetOnlinePeople(chair, s);
        }
        public void ShowCategories(params string[] categories)
        {
            // Writes only as many names as both lists allow: 5 names and 3 category slots rename
            // 3, and slots beyond the given names keep their old text.
            var min = Math.Min(categories.Count(), vm_Main.Bind_Cats.Count());
            for (int i = 0; i < min; i++)
            {
                vm_Main.Bind_Cats[i].RS(o => o.Name, categories[i]);
            }
        }

        public void ShowCurrentGameInfo(string v)
        {
            ui_Content.SetGameIntroduce(v);
        }

        public void ShowCurrentGameName(string v)
        {
            ui_Content.SetGameName(v);
        }

        public void ShowCurrentGamePic(string v)
        {
            ui_Content.SetGameImg(v);
        }

        public void ChangeCategory(int currentCategoryIndex)
        {
            vm_Main.RS(o => o.b_CategoryIndex, currentCategoryIndex);
        }

        public void ClickCurrentGame()
        {
            // Finds the first page that holds a selected game; with no selection the method
            // returns without clicking.
            var index = vm_Main.Bind_Games.FindIndex(o => o.Games.Any(a => a.Selected));
            if (index == -1)
                return;

            var currentClickGame = vm_Main.Bind_Games[index].Games.FirstOrDefault(o => o.Selected);
            // Runs the same command a click on that game would run.
            vm_Main.c_ClickGame.Execute(currentClickGame);
        }

        public void ClickLeftArrow()
        {
            vm_Main.ClickPre();
        }

        public void ClickRightArrow()
        {
            vm_Main.ClickNext();
        }

        /// <summary>
        /// True shows the details view in slot 3; false empties slot 3.
        /// </summary>
        public void EnterContentInfo(bool v)
        {
            if (v)
            {
                UIInvoke(() =>
                {
                    vm_App.views[3] = c_Content;
                });
            }
            else
            {
                UIInvoke(() =>
                   vm_App.views[3] = default
               );
            }
        }
        /// <summary>
        /// Swaps slot 4 between the details view and the main page, in one dispatcher call.
        /// </summary>
        public void EnterGameingDetails(bool e)
        {
            UIInvoke(() =>
            {
                if (e)
                {
                    vm_App.views[4] = c_Content;

                }
                else
                {
                    vm_App.views[4] = c_Main;
                }
            });
        }
        /// <summary>
        /// Entering shows progress in slot 2; leaving empties slots 2, 3 and 4 together.
        /// </summary>
        public void EnterGaming(bool v)
        {
            if (v)
            {
                UIInvoke(() =>
                {
                    vm_App.views[2] = c_Progress;
                });
            }
            else
            {
                UIInvoke(() =>
                {
                    vm_App.views[4] = default;
                    vm_App.views[3] = default;
                    vm_App.views[2] = default;
                });
            }
        }

        /// <summary>
        /// Shows the main page in slot 3 or empties it. EnterPlaying below does the same.
        /// </summary>
        public void EnterIdle(bool v)
        {
            if (v)
            {
                UIInvoke(() =>
                   vm_App.views[3] = c_Main
               );
            }
            else
            {
                UIInvoke(() =>
                   vm_App.views[3] = default
               );
            }
        }

        /// <summary>
        /// Shows the payment view in slot 3 or empties it.
        /// </summary>
        public void EnterPaying(bool v)
        {
            if (v)
            {
                UIInvoke(() =>
                    vm_App.views[3] = c_Payment
                );
            }
            else
            {
                UIInvoke(() =>
                    vm_App.views[3] = default
                );
            }
        }

        public void EnterPlaying(bool v)
        {
            if (v)
            {
                UIInvoke(() =>
                    vm_App.views[3] = c_Main
                );
            }
            else
            {
                UIInvoke(() =>
                    vm_App.views[3] = default
                );
            }
        }

        /// <summary>
        /// Shows the tool view in slot 3 or empties it.
        /// </summary>
        public void EnterTool(bool v)
        {
            if (v)
            {
                UIInvoke(() =>
                    vm_App.views[3] = c_Tool
                );
            }
            else
            {
                UIInvoke(() =>
                    vm_App.views[3] = default
                );
            }
        }

        /// <summary>
        /// Marks only the category whose position equals index; an index outside the list unselects
        /// all of them.
        /// </summary>
        public void FlashingCategory(int index)
        {
            for (int i = 0; i < vm_Main.Bind_Cats.Count(); i++)
            {
                vm_Main.Bind_Cats[i].RS(o => o.Selected, index == i);
            }
        }
        /// <summary>
        /// Only false has an effect, unselecting every category; true does nothing.
        /// </summary>
        public void FlashingCategory(bool v)
        {
            if (v == false)
            {
                for (int i = 0; i < vm_Main.Bind_Cats.Count(); i++)
                {
                    vm_Main.Bind_Cats[i].RS(o => o.Selected, false);
                }
            }
        }
        /// <summary>
        /// False is sent as null rather than false, so the arrow state is either true or unset.
        /// </summary>
        public void FlashLeftArrow(bool v)
        {
            vm_Main.RS(o => o.b_Selected_LeftArrow, v ? true : null);
        }

        public void FlashRightArrow(bool v)
        {
            vm_Main.RS(o => o.b_Selected_RightArrow, v ? true : null);
        }
        /// <summary>
        /// Binds each view to its view model and starts the cast screen on the UI thread, then
        /// places the message window in slot 1.
        /// </summary>
        public virtual void InitUI()
        {
            UIInvoke(() =>
            {
                c_Main.DataContext = vm_Main;
                c_Content.DataContext = vm_Detail;
                c_Payment.DataContext = vm_Payment;
                c_Progress.DataContext = vm_Progress;
                vm_CastScreen.Init();
                c_Tool.DataContext = vm_Tool;
                c_Msg.DataContext = vm_Msg;

                vm_App.views[1] = c_Msg;
            });

            // Resets chairs 0 to 99 to offline outside the dispatcher call, so the details view
            // starts with no one shown online.
            for (int i = 0; i < 100; i++)
            {
                ui_Content.SetOnlinePeople(i, false);
            }
        }

        public void SetBtnEnable(string v1, bool v2)
        {
        }

        public void SetCurrentPay(int arg)
        {
            // The QR element shows only for payment mode 3; every other mode hides it before the
            // handler switches mode.
            vm_Payment.RS(o => o.b_ShowQR, arg == 3 ? Visibility.Visible : Visibility.Collapsed);
            ui_Payment.SetCurrentPay(arg);
        }

        /// <summary>
        /// The confirm control is shown or collapsed rather than disabled.
        /// </summary>
        public void SetEnablePlay(bool v)
        {
            vm_Detail.RS(o => o.b_ConfirmEnable, v ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Online state goes through the dispatcher because the handler changes bound views.
        /// </summary>
        public virtual void SetOnline(int num, bool connected)
        {
            UIInvoke(() =>
            {
                ui_App.SetOnline(num, connected);
            });
        }

        /// <summary>
        /// Casting empties slot 4 and puts the cast view in slot 3. Leaving reverses this and puts
        /// the main page back into slot 4.
        /// </summary>
        public void ShowCast(bool e)
        {
            UIInvoke(() =>
            {
                if (e)
                {
                    vm_App.views[4] = null;
                    vm_App.views[3] = c_CastScreen;
                }
                else
                {
                    vm_App.views[3] = null;
                    vm_App.views[4] = c_Main;
                }
            });
        }

        /// <summary>
        /// Fills every details field from one DTO inside a single dispatcher call, so the view is
        /// not updated field by field from a background thread.
        /// </summary>
        public void ShowCurrentGame(GameLoadDto dto)
        {
            UIInvoke(() =>
            {
                ui_Content.SetGameImg(dto.Img);
                ui_Content.SetGameName(dto.Name);
                ui_Content.SetGameIntroduce(dto.Info);
                ui_Content.SetHot(dto.Recommend);
                ui_Content.SetStar(dto.Star);
                ui_Content.SetFavorite(dto.Favorite);
                ui_Content.SetType(dto.Types);
                ui_Content.SetTips(dto.Tips);
                ui_Content.SetTime(dto.GameTime);
                ui_Content.SetPrice(dto.PriceStr);
            });
        }

        /// <summary>
        /// Slot 0 holds the EMC view while it is shown.
        /// </summary>
        public void ShowEMC(bool v)
        {
            UIInvoke(() =>
            {
                if (v)
                {
                    vm_App.views[0] = c_EMC;
                }
                else
                {
                    vm_App.views[0] = default;
                }
            });
        }

        /// <summary>
        /// Time text and progress value come from the same message, so they always belong to the
        /// same moment.
        /// </summary>
        public void ShowProcess(C_ProgressMSG_Timespan s)
        {
            ui_Progress.SHowTimeStr(s.GetTimeStrV3());
            ui_Progress.ShowValue(s.GetPercentage());
        }

        public void ShowProgressStr(string v)
        {
            ui_Progress.ShowStr(v);
        }

        /// <summary>
        /// Fills the details view with random values. Logo and image are set on the UI thread; the
        /// text fields are set from the calling thread.
        /// </summary>
        public void TestConfirm()
        {

            var r = new Random();
            UIInvoke(() =>
            {
                ui_Content.SetLogo($@"F:\Pictures\heads\{r.Next(12)}.webp");
                ui_Content.SetGameImg($@"F:\Pictures\heads\{r.Next(12)}.webp");
            });

            ui_Content.SetGameName(r.Next(1000).ToString());
            // Builds an introduction of 0 to 999 'F' characters to test long text.
            ui_Content.SetGameIntroduce("".PadLeft(r.Next(1000), 'F').ToString());
            ui_Content.SetFavorite(r.Next(1000) > 500);
            ui_Content.SetHot(r.Next(6));
            ui_Content.SetTime(r.Next(1000).ToString());
            ui_Content.SetType(r.Next(1000).ToString());
            ui_Content.SetPrice(r.Next(1000).ToString());
            var tips = new List<string>();
            var tipscount = r.Next(1, 5);
            for (int i = 0; i < tipscount; i++)
            {
                tips.Add(r.Next(1000).ToString());
            }
            ui_Content.SetTips(tips);

            // Each bit of this number marks one chair online. 5 is binary 101, which puts chairs 0
            // and 2 online; the value stays below 1024, so chairs 10 to 31 always come out
            // offline.
            var onLineState = r.Next(1000);

            for (int i = 0; i < 32; i++)
            {
                var oline = (onLineState >> i & 1) == 1;
                ui_Content.SetOnlinePeople(i, oline);
            }
        }
        /// <summary>
        /// Fills the payment view with random values. The QR image is set on the UI thread and the
        /// other fields from the calling thread.
        /// </summary>
        public void TestPay()
        {
            var r = new Random();
            UIInvoke(() =>
            {
                ui_Payment.SetQR($@"F:\Pictures\heads\{r.Next(12)}.webp");
            });

            ui_Payment.SetGameName(r.Next(1000).ToString());

            ui_Payment.SetPeople(r.Next(32));
            ui_Payment.SetPrice(r.Next(32).ToString());
            ui_Payment.SetPriceUnit(r.Next(32) > 15 ? "$" : "¥");
            ui_Payment.SetCountDown(r.Next(32));
            // Gives a random total from 0 up to below 999. It goes through a string, so parsing
            // follows the current culture.
            ui_Payment.SetTotal(decimal.Parse((r.NextDouble() * 999).ToString()));
            ui_Payment.SetCurrentPay(r.Next(4));
            // Five random flags, one per payment option the handler accepts.
            ui_Payment.SetEnablePay(new bool[] { r.Next(2) == 0, r.Next(2) == 0, r.Next(2) == 0, r.Next(2) == 0, r.Next(2) == 0 });
        }

        public void TestTool()
        {
            var r = new Random();

            for (int i = 0; i < 5; i++)
            {
            }
        }
        /// <summary>
        /// Returns the cached ImageSource for a path, or loads it and stores it. A null path throws
        /// from the dictionary.
        /// </summary>
        protected ImageSource GetImg(string v)
        {
            if (imgs.ContainsKey(v))
            {
                return imgs[v];
            }
            var img = ImageHelper.LoadImage(v);
            imgs[v] = img;
            return img;
        }
        /// <summary>
        /// Dispatcher.Invoke is synchronous: the caller waits until the action has run, and on the
        /// UI thread itself it runs at once.
        /// </summary>
        protected void UIInvoke(Action a)
        {
            c_App.Dispatcher.Invoke(a);
        }

        public void SetEnable(bool v)
        {
        }

        public void SetVerInfo(string msg)
        {
            vm_Version.RS(o => o.b_msg, msg);
        }

        /// <summary>
        /// The version element is shown or collapsed, not disabled.
        /// </summary>
        public void SetVerEnable(bool e)
        {
            vm_Version.RS(o => o.b_v, e ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Replaces the language list in place on the UI thread, so bindings to the collection stay
        /// attached.
        /// </summary>
        public void SetLanNames(string[] strings)
        {
            UIInvoke(() =>
            {
                vm_Tool.b_lans.Clear();
                foreach (var item in strings)
                {
                    vm_Tool.b_lans.Add(item);
                }
            });
        }

        /// <summary>
        /// Writes the backing field and then raises the b_selected notification, so the b_selected
        /// setter's code is not run.
        /// </summary>
        public void SetCurrentLan(int v)
        {
            vm_Tool._b_selected = v;
            vm_Tool.RS(o => o.b_selected);
        }

        public void SetReportData(List<NORDALIO.Player.UI.Tools.Setting_DataVM.ReportDTO_VM> data)
        {
            vm_Data.RS(o => o.b_data, data);
        }

        /// <summary>
        /// The search text is always overwritten, empty by default. Dates are written only when
        /// given, as yyyy/MM/dd, where '/' becomes the current culture's date separator.
        /// </summary>
        public void SetReportDataConfig(string search = "", DateTime? begin = null, DateTime? end = null)
        {
            vm_Data.RS(o => o.b_search, search);
            if (begin.HasValue)
            {
                vm_Data.RS(o => o.b_begin, begin.Value.ToString("yyyy/MM/dd"));
            }
            if (end.HasValue)
            {
                vm_Data.RS(o => o.b_end, end.Value.ToString("yyyy/MM/dd"));
            }
        }

        /// <summary>
        /// The page comes in zero-based and is shown one-based: page 0 shows as 1. The default -1
        /// leaves the shown page unchanged.
        /// </summary>
        public void SetReportDataMax(int maxCount, int maxPage, int page = -1)
        {
            if (page >= 0)
            {
                vm_Data.RS(o => o.b_page, page + 1);
            }
            vm_Data.RS(o => o.b_Count, maxCount);
            vm_Data.RS(o => o.b_MaxPage, maxPage);
        }

        public void SetReportDataConclusion(NORDALIO.Player.UI.Tools.Setting_DataVM.ReportConclusionDto r)
        {
            // Sets null and then r, so two updates go out, and passing the same object again still
            // moves the property through a different value.
            vm_Data.RS(o => o.b_Conclusion, default(NORDALIO.Player.UI.Tools.Setting_DataVM.ReportConclusionDto));
            vm_Data.RS(o => o.b_Conclusion, r);
        }

        public void SetGameSettingData(List<GameSettingDto_VM> dtos)
        {
            // Wraps each row in the price view's own DTO type before binding; a null list throws.
            var list = dtos.ConvertAll(o => new NORDALIO.Player.UI.Tools.Setting_PriceVM.GameSettingDto(o));
            vm_Price.RS(o => o.B_Infos, list);
        }

        public void SetGameSettingDataMax(int maxCount, int maxPage, int page)
        {
            vm_Price.RS(o => o.b_MaxPage, maxPage);
            vm_Price.RS(o => o.b_MaxCount, maxCount);
            // The zero-based page is shown one-based.
            vm_Price.RS(o => o.b_page, page + 1);
        }

        /// <summary>
        /// Copies each mail setting one to one into the email settings view.
        /// </summary>
        public void SetEmail(EMailDto dto)
        {
            vm_Email.RS(o => o.b_UseEmail, dto.useEmail);
            vm_Email.RS(o => o.b_Freq, dto.freq);
            vm_Email.RS(o => o.b_ReciveAddress, dto.reciveAddress);
            vm_Email.RS(o => o.b_Type, dto.type);
            vm_Email.RS(o => o.b_SenderAddress, dto.senderAddress);
            vm_Email.RS(o => o.b_SenderPort, dto.senderPort);
            vm_Email.RS(o => o.b_SenderPw, dto.senderpw);
            vm_Email.RS(o => o.b_SenderServer, dto.senderserver);
            vm_Email.RS(o => o.b_SenderSSL, dto.senderssl);
            vm_Email.RS(o => o.b_Types, dto.sendTypes);
        }

        public void ShowPayInfo(PayInfoDto dto)
        {
            vm_Payment.RS(o => o.b_Name, dto.Name);
            vm_Payment.RS(o => o.b_People, dto.PlayPeople.ToString());
            // Price and total are shown with two decimals: 12.5 shows as "12.50".
            vm_Payment.RS(o => o.b_Price, dto.Price.ToString("F2"));
            vm_Payment.RS(o => o.b_Totol, dto.Total.ToString("F2"));
            vm_Payment.RS(o => o.b_TotalCoin, dto.TotalCoin);

            // The option flags are written by index without RS, in the order coin, card, cash, QR.
            vm_Payment.b_selectedv3[0] = dto.HasCoin ? Visibility.Visible : Visibility.Collapsed;
            vm_Payment.b_selectedv3[1] = dto.HasCard ? Visibility.Visible : Visibility.Collapsed;
            vm_Payment.b_selectedv3[2] = dto.HasCash ? Visibility.Visible : Visibility.Collapsed;
            vm_Payment.b_selectedv3[3] = dto.HasQR ? Visibility.Visible : Visibility.Collapsed;
        }
        public void PayCountDown(int countDown)
        {
            vm_Payment.RS(o => o.b_Countdown, countDown.ToString());
        }
        public void ShowCurrentMoney(decimal currentMoney, int coin)
        {
            // The amount is shown with two decimals, beside the raw coin count.
            vm_Payment.RS(o => o.b_Money, currentMoney.ToString("F2"));
            vm_Payment.RS(o => o.b_Coin, coin);
        }
        public void ShowPayInfoEnable(bool value)
        {
            vm_Payment.RS(o => o.b_PayEnable, value ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// The QR image is set on the UI thread.
        /// </summary>
        public void ShowPayQR(string url)
        {
            UIInvoke(() =>
            {
                ui_Payment.SetQR(url);
            });
        }

        public void SetPayConfigInfo(PayConfigDto arg)
        {
            vm_Pay.RS(o => o.b_UseWX, arg.UseWX);
            vm_Pay.RS(o => o.b_UseCoin, arg.UseCoin);
            vm_Pay.RS(o => o.b_UseCard, arg.UseCard);
            vm_Pay.RS(o => o.b_Price, arg.Price);
            vm_Pay.RS(o => o.b_AppID, arg.AppId);
            vm_Pay.RS(o => o.b_MachID, arg.MachId);
            vm_Pay.RS(o => o.b_Key, arg.Key);
            vm_Pay.RS(o => o.b_CoinConversionRate, arg.CoinConversionRate);
            vm_Pay.RS(o => o.b_MoneyUnit, arg.MoneyUnit);
            vm_Pay.UserGameCoinStr = arg.UseGameCoinStr;
            vm_Pay.UserRealCoinStr = arg.UseRealCoinStr;
            // Both labels are stored, and the shown label is picked by UserGameCoin: the game-coin
            // text when true, the real-coin text otherwise.
            vm_Pay.b_UseGameCoinStr = arg.UserGameCoin ? arg.UseGameCoinStr : arg.UseRealCoinStr;
            // The label was assigned directly, so its change is raised here by name.
            vm_Pay.RS(o => o.b_UseGameCoinStr);
            vm_Pay.RS(o => o.b_UseGameCoin, arg.UserGameCoin);
        }
        /// <summary>
        /// 通过：游戏列表、时间滑块、GO键区控制
        /// </summary>
        /// <param name="v"></param>
        public void SetMainEnable(bool v)
        {
            vm_Main.RS(o => o.b_Enable, v);
        }
        /// <summary>
        /// 输入密码界面
        /// </summary>
        /// <param name="v"></param>
        public void EnterInputPW(bool v)
        {
            if (v)
            {
                UIInvoke(() =>
                {
                    vm_App.views[2] = c_Inputpw;
                });
            }
            else
            {
                UIInvoke(() =>
                {
                    vm_App.views[2] = default;
                });
            }
        }
        public void ShowPassWord(SavePWDto x)
        {
            vm_Sys.RS(o => o.b_ManagerPW, x.ManagerPW);
            vm_Sys.RS(o => o.b_GameStartCountdown, x.GameStartCountdown);
            vm_Sys.RS(o => o.b_OpPW, x.OpPW);
            vm_Sys.RS(o => o.b_PlayingTime, x.PlayingTime);
        }

        public void ClearInputPW()
        {
            // Empties the typed password so the next entry starts blank.
            vm_Inputpw.RS(o => o.b_PW, string.Empty);
        }

        public void SetTabShow(ETabName name, bool v)
        {
            // The enum value is used as the index into the left tab buttons, so it must lie inside
            // that array.
            vm_Tool.b_leftbtnv[(int)name] = v ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Uses the same backing-field write and notification as SetCurrentLan.
        /// </summary>
        public void SetTabSelected(int v)
        {
            vm_Tool._b_selected = v;
            vm_Tool.RS(o => o.b_selected);
        }

        /// <summary>
        /// On the UI thread, shows the first logo layer and hides the second in the main, details
        /// and tool views. Then it loads the image once and gives that same ImageSource to all
        /// three, outside the image cache.
        /// </summary>
        public void SetLogo(string v)
        {
            UIInvoke(() =>
            {
                vm_Main.RS(o => o.b_LogoVis, Visibility.Visible);
                vm_Main.RS(o => o.b_LogoVis2, Visibility.Collapsed);
                vm_Detail.RS(o => o.b_LogoVis, Visibility.Visible);
                vm_Detail.RS(o => o.b_LogoVis2, Visibility.Collapsed);
                vm_Tool.RS(o => o.b_LogoVis, Visibility.Visible);
                vm_Tool.RS(o => o.b_LogoVis2, Visibility.Collapsed);
                var ins = ImageHelper.LoadImage(v);
                vm_Main.RS(o => o.b_Logo, ins);
                vm_Detail.RS(o => o.b_Logo, ins);
                vm_Tool.RS(o => o.b_Logo, ins);
            });
        }
        /// <summary>
        /// Switches only the second logo layer, in the same three views.
        /// </summary>
        public void ShowLogo(bool v)
        {
            vm_Main.RS(o => o.b_LogoVis2, v ? Visibility.Visible : Visibility.Collapsed);
            vm_Detail.RS(o => o.b_LogoVis2, v ? Visibility.Visible : Visibility.Collapsed);
            vm_Tool.RS(o => o.b_LogoVis2, v ? Visibility.Visible : Visibility.Collapsed);
        }

        public void SetShowCoinOrCash(bool useCoin)
        {
            // The coin and cash elements are always opposite, so exactly one shows.
            vm_Payment.RS(o => o.b_UseCoin, useCoin ? Visibility.Visible : Visibility.Collapsed);
            vm_Payment.RS(o => o.b_UseCash, !useCoin ? Visibility.Visible : Visibility.Collapsed);
        }

        /// <summary>
        /// Content and size (800 by 600 by default) are set before visibility, so the window
        /// appears with the new message.
        /// </summary>
        public void ShowMSG(string title, string message, int w = 800, int h = 600)
        {
            vm_Msg.RS(o => o.b_MSG, message);
            vm_Msg.RS(o => o.b_Title, title);
            vm_Msg.RS(o => o.b_Height, h);
            vm_Msg.RS(o => o.b_Width, w);
            vm_Msg.RS(o => o.b_Vis, Visibility.Visible);
        }

        /// <summary>
        /// Names are written by position. More names than effect slots throws, and slots beyond the
        /// given names keep their old text.
        /// </summary>
        internal void ShowEffNames(string[] strs)
        {
            for (int i = 0; i < strs.Length; i++)
            {
                vm_Control.B_Effs[i].RS(o => o.Name, strs[i]);
            }
        }
        /// <summary>
        /// Emptying the cache makes the next GetImg call reload each path.
        /// </summary>
        internal void FreashImgCache()
        {
            imgs.Clear();
        }
    }
}
