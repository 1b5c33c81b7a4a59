/*
 * Drives knob-based selection on the main UI with a Stateless state machine over four focus
 * targets: the left arrow, the right arrow, a game on the current page, and the category bar.
 * Select turns a knob turn into a left or right trigger carrying the step count, and Click fires
 * the click trigger. Guards in Game and Category move the selection within the current target and
 * return false to stay put; they return true only at a boundary, so focus passes to an arrow. A
 * captured currentCategory value is shared by the category entry action, the guards and the click
 * handler.
 */
using Stateless;

using System;
using System.Linq;

using static NORDALIO.Player.QH.UI.UIRPC_Client;

namespace NORDALIO.Player.Services
{
    public class MainUISelectedStates
    {
        public enum ESelectedE
        {
            left,
            right,
            click
        }

        public enum ESelectedStates
        {
            Game,
            LeftArrow,
            RightArrow,
            Category
        }

        public MainUISelectedStates(Games.GameInit gameserver,
            QH.UI.UIRPC_Client uiClient,
            Volo.Abp.EventBus.Local.ILocalEventBus bus)
        {
            {
                this.gameserver = gameserver;
                this.uiClient = uiClient;
                this.bus = bus;
                // The category being browsed. It is written back to gameserver only when Category
                // is clicked, so leaving the bar without a click discards the browsing.
                var currentCategory = 0;

                // Focus starts on the left arrow.
                fsm = new StateMachine<ESelectedStates, ESelectedE>(ESelectedStates.LeftArrow);

                // Turning right cycles left arrow → game slot 0 → right arrow → category bar →
                // left arrow, and turning left runs the same cycle backwards.
                fsm.Configure(ESelectedStates.LeftArrow).Action<int>(ESelectedE.right, (x) => uiClient.FlashCurrentPageGame(0));
                fsm.Configure(ESelectedStates.LeftArrow).Permit(ESelectedE.right, ESelectedStates.Game);

                fsm.Configure(ESelectedStates.RightArrow).Permit(ESelectedE.left, ESelectedStates.Game);
                // Coming back from the right arrow flashes slot 7, the last position of an 8-game
                // page.
                fsm.Configure(ESelectedStates.RightArrow).Action<int>(ESelectedE.left, (x) => uiClient.FlashCurrentPageGame(7));

                fsm.Configure(ESelectedStates.LeftArrow).Permit(ESelectedE.left, ESelectedStates.Category);

                fsm.Configure(ESelectedStates.RightArrow).Permit(ESelectedE.right, ESelectedStates.Category);

                // Browsing starts from the category gameserver currently shows.
                fsm.Configure(ESelectedStates.Category).OnEntry(() =>
                {
                    currentCategory = gameserver.CurrentCategoryIndex;
                    uiClient.FlashingCategory(currentCategory);
                });

                // At category 0 a left turn leaves for the right arrow; otherwise it steps back
                // one category and stays. Only one category moves per trigger, whatever the step
                // count.
                fsm.Configure(ESelectedStates.Category).PermitIf(new StateMachine<ESelectedStates, ESelectedE>.TriggerWithParameters<int>(ESelectedE.left),
                    ESelectedStates.RightArrow, o =>
                    {
                        if (currentCategory == 0)
                        {
                            return true;
                        }
                        else
                        {
                            uiClient.FlashingCategory(--currentCategory);
                            return false;
                        }
                    });

                fsm.Configure(ESelectedStates.Category).PermitIf(new StateMachine<ESelectedStates, ESelectedE>.TriggerWithParameters<int>(ESelectedE.right),
                    ESelectedStates.LeftArrow, o =>
                    {
                        // Categories run from 0 to 5 here; from 5 a right turn leaves for the left
                        // arrow.
                        if (currentCategory >= 5)
                        {
                            return true;
                        }
                        else
                        {
                            uiClient.FlashingCategory(++currentCategory);
                            return false;
                        }
                    });

                // Pages hold 8 games, and CurrentIndex % 8 is the slot. With no games, or at slot
                // 0, focus moves to the left arrow; otherwise the step count is clamped to the
                // page start, so index 13 (slot 5) with 7 steps moves 5 places to index 8.
                fsm.Configure(ESelectedStates.Game).PermitIf(new StateMachine<ESelectedStates, ESelectedE>.TriggerWithParameters<int>(ESelectedE.left), ESelectedStates.LeftArrow, o =>
                {
                    if (gameserver.GetCurrentDtos().Count() > 0)
                    {
                        var currentInPage = gameserver.CurrentIndex % 8;

                        if (currentInPage == 0)
                        {
                            return true;
                        }

                        if ((currentInPage - o) < 0)
                        {
                            o = currentInPage;
                        }

                        gameserver.CurrentIndex -= o;

                        uiClient.ShowCurrentGame(gameserver.GetCurrentDto(gameserver.CurrentIndex, gameserver.CurrentCategoryIndex ));
                        
                        uiClient.SelectLeftGame(o);

                        return false;
                    }
                    else
                    {
                        return true;
                    }
                });

                // Stops at slot 7 or at the last game; otherwise it clamps twice, to the page end
                // and to the last game. With 10 games (last 9) at index 8, 5 steps become min(5,
                // 9−8) = 1, landing on 9.
                fsm.Configure(ESelectedStates.Game).PermitIf(new StateMachine<ESelectedStates, ESelectedE>.TriggerWithParameters<int>(ESelectedE.right), ESelectedStates.RightArrow, o =>
                {
                    if (gameserver.GetCurrentDtos().Count() > 0)
                    {
                        var currentInPage = gameserver.CurrentIndex % 8;
                        var last = gameserver.GetCurrentDtos().Count() - 1;//最后一页可能不满 8 个

                        if (currentInPage == 7 || gameserver.CurrentIndex >= last)
                        {
                            return true;
                        }

                        if ((currentInPage + o) > 7)
                        {
                            o = 7 - currentInPage;
                        }
                        o = Math.Min(o, last - gameserver.CurrentIndex);

                        gameserver.CurrentIndex += o;

                        uiClient.ShowCurrentGame(gameserver.GetCurrentDto(gameserver.CurrentIndex, gameserver.CurrentCategoryIndex));

                        uiClient.SelectRightGame(o);

                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }, "Check right will over games");

                fsm.Configure(ESelectedStates.LeftArrow).OnEntry(() => uiClient.FlashLeftArrow(true)).OnExit(() => uiClient.FlashLeftArrow(false));

                fsm.Configure(ESelectedStates.RightArrow).OnEntry(() => uiClient.FlashRightArrow(true)).OnExit(() => uiClient.FlashRightArrow(false));

                fsm.Configure(ESelectedStates.Game).OnEntry(() => uiClient.FlashGame(true)).OnExit(() => uiClient.FlashGame(false));

                // Leaving the bar stops the category flash.
                fsm.Configure(ESelectedStates.Category).OnEntry(() => { }).OnExit(() => uiClient.FlashingCategory(false));

                fsm.OnTransitionCompleted(s =>
                {
                    Console.WriteLine($"FSM_Knob - from {s.Source} to {s.Destination} by {s.Trigger} ");
                });

                // Swallows triggers with no permitted transition, including every guard that
                // returns false, so Fire does not throw its default exception and the state stays.
                fsm.OnUnhandledTrigger((s, e) =>
                {
                });

                // Clicks never change state; each target runs its own UI action.
                fsm.Configure(ESelectedStates.LeftArrow).InternalTransition(ESelectedE.click, uiClient.ClickLeftArrow);
                fsm.Configure(ESelectedStates.RightArrow).InternalTransition(ESelectedE.click, uiClient.ClickRightArrow);
                fsm.Configure(ESelectedStates.Game).InternalTransition(ESelectedE.click, () => uiClient.ClickCurrentGame());
                // Commits the browsed category, resets the selection to the first game and reloads
                // the game list; focus remains on the bar.
                fsm.Configure(ESelectedStates.Category).InternalTransition(ESelectedE.click, () =>
                {
                    gameserver.CurrentCategoryIndex = currentCategory;
                    uiClient.ChangeCategory(gameserver.CurrentCategoryIndex);
                    gameserver.CurrentIndex = 0;
                    uiClient.LoadGames(gameserver.GetCurrentDtos());
                });
            }

            SetGraph();
        }

        private void SetGraph()
        {
        }

        public bool IsSelectedGame { get; private set; }

        private readonly Games.GameInit gameserver;
        private readonly QH.UI.UIRPC_Client uiClient;
        private readonly Volo.Abp.EventBus.Local.ILocalEventBus bus;
        private StateMachine<ESelectedStates, ESelectedE> fsm;

        /// <summary>
        /// IsSelectedGame is refreshed only here after a click, not when Select moves focus.
        /// </summary>
        internal void Click()
        {
            this.fsm.Fire(ESelectedE.click);
            this.IsSelectedGame = this.fsm.IsInState(ESelectedStates.Game);
        }

        /// <summary>
        /// cw true fires right and false fires left, passing steps to the Game guards as the move
        /// count.
        /// </summary>
        internal void Select(int steps, bool cw)
        {
            if (!cw)
            {
                this.fsm.Fire<int>(ESelectedE.left, steps);
            }
            else
            {
                this.fsm.Fire<int>(ESelectedE.right, steps);
            }
        }
    }
}
