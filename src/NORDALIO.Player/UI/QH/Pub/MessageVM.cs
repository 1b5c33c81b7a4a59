using System.Windows;

namespace NORDALIO.UI.QH.Pub
{
    /// <summary>
    /// 消息窗
    /// </summary>
    public class MessageVM : VMBase
    {
        public string b_Title { get; set; }
        public string b_MSG { get; set; }
        public int b_Width { get; set; } = 800;
        public int b_Height { get; set; } = 600;
        public Visibility b_Vis { get; set; } = Visibility.Collapsed;

        public System.Windows.Input.ICommand c_Close => new RelayCommand(() => this.RS(o => o.b_Vis, Visibility.Collapsed));
    }
}
