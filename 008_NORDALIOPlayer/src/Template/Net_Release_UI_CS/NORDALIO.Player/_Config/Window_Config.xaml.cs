using System.Windows;
using NORDALIO.General.Share.Interface;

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
    }
}
