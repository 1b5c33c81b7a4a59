/*
 * Main configuration window. Its button handler opens a new, non-modal AuthKey window on each
 * click.
 */
using System.Windows;

namespace NORDALIO.Player._Config
{
    /// <summary>
    /// Window_Config.xaml 的交互逻辑
    /// </summary>
    public partial class Window_Config : Window
    {
        public Window_Config()
        {
            InitializeComponent();
        }

        private void AuthKey_Click(object sender, RoutedEventArgs e)
        {
            new AuthKey().Show();
        }
    }
}
