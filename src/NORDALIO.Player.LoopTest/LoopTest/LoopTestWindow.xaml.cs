/*
 * Code-behind that keeps the message text box scrolled to the newest line and makes c1 visible
 * after repeated clicks on a group box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NORDALIO.Player.LoopTest
{
    /// <summary>
    /// LoopTestWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoopTestWindow : Window
    {
        public LoopTestWindow()
        {
            InitializeComponent();
        }

        

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            (sender as TextBox).ScrollToEnd();
        }
        int count=0;
        private void GroupBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // count is compared before incrementing, so the ninth click shows c1 and resets the
            // counter.
            if (count++ > 7) {
                count = 0;
                c1.Visibility = Visibility.Visible;
            }
        }
    }
}
