/*
 * Two classifiers that turn a stream of raw button states into press events. ButtonController2
 * times each press-to-release span and picks one of three events by its length. ButtonController
 * raises a double press on a second press within 0.5 s, and a long press on a release at least 2 s
 * after the press. Both act only when the state differs from the last one seen, so repeated
 * identical samples are ignored.
 */
namespace NORDALIO.Player.Services
{
    public class ButtonController2
    {
        /// <summary>
        /// Guards the release path, so a release counts only after a recorded press.
        /// </summary>
        private bool buttonPressed = false;
        private bool lastBtn=false;
        private DateTime buttonPressTime = DateTime.MinValue;
        public event EventHandler Btn_Preesed;
        public event EventHandler Btn_DoublePreesed;
        public event EventHandler Btn_LongPreesed;

        public void OnButtonStateChanged(bool buttonState)
        {
            // 如果当前状态与上一次状态不同（有状态变化）
            if (lastBtn != buttonState)
            {
                // 更新上一次状态
                lastBtn = buttonState;

                // 如果按钮按下
                if (buttonState)
                {
                    OnButtonPressed();
                }
                else
                {
                    OnButtonReleased();
                }
            }
        }
        private void OnButtonPressed()
        {
            // 按钮按下时记录时间
            buttonPressed = true;
            buttonPressTime = DateTime.Now;

        }

        private void OnButtonReleased()
        {
            if (buttonPressed)
            {
                // 点击按钮
                TimeSpan pressDuration = DateTime.Now - buttonPressTime;
                // Classified by hold time: 300 ms raises Btn_Preesed, 700 ms raises
                // Btn_DoublePreesed and 1500 ms raises Btn_LongPreesed.
                if (pressDuration.TotalMilliseconds < 500)
                {
                    Btn_Preesed?.Invoke(this, null);
                }
                else if (pressDuration.TotalMilliseconds < 1000)
                {
                    Btn_DoublePreesed?.Invoke(this, null);
                }
                else
                {
                    Btn_LongPreesed?.Invoke(this, null);
                }

                // 不再记录按钮的时间，以防影响下次点击
                buttonPressed = false;
            }


        }

    }


    public class ButtonController
    {
        private readonly TimeSpan doubleClickInterval = TimeSpan.FromSeconds(0.5);
        private readonly TimeSpan longPressDuration = TimeSpan.FromSeconds(2);

        private bool buttonState = false;
        /// <summary>
        /// Starts at DateTime.MinValue, so the very first press never falls inside the double-click
        /// window.
        /// </summary>
        private DateTime lastPressedTime;
        private bool isLongPressed = false;
        private bool isDoubleClick = false;

        public event EventHandler Btn_Preesed;
        public event EventHandler Btn_DoublePreesed;
        public event EventHandler Btn_LongPreesed;


        public void OnButtonStateChanged(bool currentState)
        {
            // 如果当前状态与上一次状态不同（有状态变化）
            if (currentState != buttonState)
            {
                // 更新上一次状态
                buttonState = currentState;

                // 如果按钮按下
                if (buttonState)
                {
                    DateTime currentTime = DateTime.Now;

                    // 如果双击了
                    if (isDoubleClick || (currentTime - lastPressedTime) < doubleClickInterval)
                    {
                        isDoubleClick = true;
                        isLongPressed = false;
                        Btn_DoublePreesed?.Invoke(this, null);
                    }
                    else
                    {
                        // 按下: 记下时间, 释放时按住够 longPressDuration 才是长按
                        isLongPressed = true;
                        lastPressedTime = currentTime;
                    }
                }
                else
                {
                    // 如果是长按释放
                    if (isLongPressed && (DateTime.Now - lastPressedTime) >= longPressDuration)
                    {
                        isLongPressed = false;
                        Btn_LongPreesed?.Invoke(this, null);
                    }
                    else
                    {
                        // 如果不是双击或长按释放，那就是普通单击
                        if (!isDoubleClick)
                        {
                            Btn_Preesed?.Invoke(this, null);
                        }
                        isDoubleClick = false;
                    }
                }
            }
        }
    }
}
