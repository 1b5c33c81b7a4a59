/*
 * Static WPF helpers. One turns off WPF's tablet input handling by reaching the non-public
 * StylusLogic object through reflection and removing each tablet device. Another returns a
 * window's native handle. A third finds the ListBox data item under a point by walking up the
 * visual tree. The last is a TextChanged handler that keeps a TextBox scrolled to its end.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;

namespace NORDALIO.Player.QH.UI
{
    public static class WPFHelper
    {
        /// <summary>
        /// 禁用手写板支持，不影响手写笔功能
        /// </summary>
        public static void DisableWPFTabletSupport()
        {
            // Get a collection of the tablet devices for this window.  
            TabletDeviceCollection devices = Tablet.TabletDevices;

            // The reflection work runs only when at least one tablet device exists.
            if (devices.Count > 0)
            {
                // Get the Type of InputManager.
                Type inputManagerType = typeof(System.Windows.Input.InputManager);

                // Call the StylusLogic method on the InputManager.Current instance.
                object stylusLogic = inputManagerType.InvokeMember("StylusLogic",
                        System.Reflection.BindingFlags.GetProperty |
                        System.Reflection.BindingFlags.Instance |
                        System.Reflection.BindingFlags.NonPublic, null,
                        InputManager.Current, null);

                // The loop below relies on each OnTabletRemoved(0) call taking the device at index
                // 0 out of Tablet.TabletDevices, so that Count falls to zero.
                if (stylusLogic != null)
                {

                    //  Get the type of the stylusLogic returned from the call to StylusLogic.

                    Type stylusLogicType = stylusLogic.GetType();

                    // Loop until there are no more devices to remove.
                    while (devices.Count > 0)
                    {
                        // Remove the first tablet device in the devices collection.
                        stylusLogicType.InvokeMember("OnTabletRemoved",
                            System.Reflection.BindingFlags.InvokeMethod |
                            System.Reflection.BindingFlags.NonPublic |
                            System.Reflection.BindingFlags.Instance, null,
                            stylusLogic, new object[] { (uint)0 });
                    }
                }
            }
        }



        public static IntPtr GetWindowIntPtr(this Window window)
        {
            // WindowInteropHelper.Handle is IntPtr.Zero until the window's native source exists,
            // for example before the window is shown.
            return new WindowInteropHelper(window).Handle;
        }

        public static object GetDataFromListBox(ListBox source, Point point)
        {
            // InputHitTest returns the innermost element under the point, such as a TextBlock
            // inside an item template, which is not itself an item container.
            if (source.InputHitTest(point) is UIElement element)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    // ItemFromContainer returns UnsetValue for any element that is not a generated
                    // item container, so the walk moves one visual parent up each time.
                    data = source.ItemContainerGenerator.ItemFromContainer(element);
                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                    }
                    // Reaching the ListBox itself means the point was over no item, for example
                    // empty space or a scrollbar, so the result is null.
                    if (element == source)
                        return null;
                }
                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }
            return null;
        }
        /// <summary>
        /// Its signature matches TextChangedEventHandler, so it can be attached to any TextBox, and
        /// appended text stays visible.
        /// </summary>
        public static void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox txt)
            {
                txt.ScrollToEnd();
            }
        }
    }
}
