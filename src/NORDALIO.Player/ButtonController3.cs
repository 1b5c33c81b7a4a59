/*
 * Turns a stream of raw button states into single, double and long press events using two one-shot
 * System.Timers timers. OnButtonStateChanged passes only state changes on to HandleButtonDown or
 * HandleButtonUp. A first release counts one click and starts the short timer: if it elapses, a
 * single press is raised, but a second press stops it, so that press's release raises a double
 * press. Each press also starts the long timer; if it elapses before release, a long press is
 * raised and isLongPress makes the next release do nothing more. Timer callbacks run on
 * thread-pool threads, so events can arrive off the caller's thread.
 */
using System;
using System.Timers;
using Timer = System.Timers.Timer;

public class ButtonController3
{
    private int clickCount = 0;
    private Timer timer;
    private Timer longTimer;
    private bool isButtonDown = false;
    private bool lastBtn;
    private bool isLongPress = false;

    public ButtonController3()
    {
        timer = new Timer(500); // 0.5秒超时
        timer.Elapsed += OnTimedEvent;
        // AutoReset false makes each timer fire at most once per Start, so a stale window cannot
        // raise a second event.
        timer.AutoReset = false;

        longTimer = new Timer(2000); // 2秒超时
        longTimer.Elapsed += Timer_Elapsed;
        longTimer.AutoReset = false;
    }
    public event EventHandler Btn_DoublePreesed;
    public event EventHandler Btn_LongPreesed;

    public event EventHandler Btn_Preesed;

    public void HandleButtonDown()
    {
        isButtonDown = true;
        // A zero count means no release is pending, so this press starts a new sequence; otherwise
        // a first click is waiting on the short timer.
        if (clickCount == 0)
        {
            Console.WriteLine(11);
            longTimer.Start();
        }
        else
        {
            Console.WriteLine(12);
            timer.Stop();//第二次按下: 不再等单击超时, 松开时是双击
            clickCount++;
            longTimer.Start();
        }
    }

    public void HandleButtonUp()
    {
        isButtonDown = false;
        // The long press was already reported while the button was held, so this release only
        // clears the flag and raises no click.
        if (isLongPress)
        {
            Console.WriteLine(21);
            isLongPress = false;
        }
        else if (clickCount == 0)
        {
            // First release: count the click, open the double-press window and cancel long-press
            // detection for this press.
            Console.WriteLine(22);
            clickCount++;
            timer.Start();
            longTimer.Stop();
        }
        else
        {
            // A release with clickCount already nonzero ends the second press of a pair.
            Console.WriteLine(23);
            timer.Stop();
            longTimer.Stop();
            clickCount = 0;
            OnDoubleClick();
        }
    }

    public void OnButtonStateChanged(bool buttonState)
    {
        // Only real edges pass; lastBtn starts false, so an initial false report is ignored.
        if (lastBtn != buttonState)
        {
            lastBtn = buttonState;
            if (buttonState)
            {
                HandleButtonDown();
            }
            else
            {
                HandleButtonUp();
            }
        }
    }

    internal void SetDoubleTime(double knobDoublePressedInterval)
    {
        // Takes seconds, e.g. 0.3 becomes a 300 ms window.
        timer.Interval = knobDoublePressedInterval * 1000;
    }

    internal void SetLongTime(double knobLongPressedInterval)
    {
        longTimer.Interval = knobLongPressedInterval * 1000;
    }

    private void OnDoubleClick()
    {
        Btn_DoublePreesed?.Invoke(this, null);
        Console.WriteLine(2);
    }
    private void OnLongClick()
    {
        Btn_LongPreesed?.Invoke(this, null);
        Console.WriteLine(3);
    }
    private void OnSingleClick()
    {
        Console.WriteLine(1);
        Btn_Preesed?.Invoke(this, null);
    }
    private void OnTimedEvent(Object source, ElapsedEventArgs e)
    {
        OnSingleClick();
        clickCount = 0; // 重置点击计数器
    }

    private void Timer_Elapsed(Object sender, ElapsedEventArgs e)
    {
        // Set before raising the event so the release that follows is swallowed.
        isLongPress = true;
        OnLongClick();
        clickCount = 0; // 重置点击计数器
    }
}
