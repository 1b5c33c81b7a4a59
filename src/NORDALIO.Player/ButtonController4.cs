/*
 * Detects the same three press kinds by polling: a background task wakes every 100 ms and uses cnt
 * as a tick counter shared with OnButtonStateChanged. While the button is held, cnt counts up
 * until it reaches the long interval in ticks. On release, cnt is loaded with the double interval
 * in ticks and pressedCount goes up by one. The loop then counts cnt down, and when it leaves 1
 * the value of pressedCount decides between a single and a double press. Both intervals are zero
 * until SetLongTime and SetDoubleTime are called.
 */
using System;
using System.Threading.Tasks;

public class ButtonController4
{
    int cnt;
    private int pressedCount;
    private bool longTimeProcessed;
    private bool lastBtn;
    private double knobLongPressedInterval;
    private double knobDoublePressedInterval;

    public ButtonController4()
    {
        // The loop has no exit condition and runs for the life of the process.
        new Task(() =>
        {
            while (true)
            {
                System.Threading.Thread.Sleep(100);
                if (lastBtn)
                {
                    cnt++;
                    if (!longTimeProcessed)
                    {
                        // Intervals are in seconds and ticks are 100 ms, so 1.5 s means a long
                        // press after 15 ticks held.
                        if (cnt >= knobLongPressedInterval * 10)
                        {
                            longTimeProcessed = true;
                            // Clearing pressedCount drops taps made earlier in the window, so no
                            // click follows the long press.
                            pressedCount = 0;
                            cnt = 0;
                            Btn_LongPreesed?.Invoke(this, new EventArgs());
                        }
                    }
                }
                else
                {
                    if (!longTimeProcessed)
                    {
                        // With a 0.4 s double interval, a release sets cnt to 4, giving about 400
                        // ms for another press before a decision.
                        if (cnt > 1)
                        {
                            cnt--;
                        }
                        else if (cnt == 1)
                        {
                            cnt--;
                            if (pressedCount == 2)
                            {
                                pressedCount = 0;
                                cnt = 0;
                                Btn_DoublePreesed?.Invoke(this, new EventArgs());

                            }
                            else if (pressedCount == 1)
                            {
                                pressedCount = 0;
                                cnt = 0;
                                Btn_Preesed?.Invoke(this, new EventArgs());
                            }
                        }
                    }

                }
            }
        }).Start();
    }
    public event EventHandler Btn_DoublePreesed;
    public event EventHandler Btn_LongPreesed;

    public event EventHandler Btn_Preesed;

    public void OnButtonStateChanged(bool buttonState)
    {
        if (lastBtn != buttonState)
        {
            lastBtn = buttonState;
            if (buttonState)
            {
                // A new press restarts cnt from zero, which also stops a running release countdown
                // from finishing.
                cnt = 0;
            }
            else
            {
                // A release that ends a long press only re-arms detection and is not counted as a
                // click.
                if (longTimeProcessed)
                {
                    longTimeProcessed = false;
                }
                else
                {
                    pressedCount++;
                    cnt = (int)(knobDoublePressedInterval * 10);
                }
            }
        }
    }

    internal void SetLongTime(double knobLongPressedInterval)
    {
        this.knobLongPressedInterval = knobLongPressedInterval;
    }

    internal void SetDoubleTime(double knobDoublePressedInterval)
    {
        this.knobDoublePressedInterval = knobDoublePressedInterval;
    }
}
