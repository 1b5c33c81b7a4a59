using System.Collections.ObjectModel;
using System.Windows;

namespace NORDALIO.UI.QH.Pub
{
    /// <summary>
    /// 主窗口: 5 层界面, views[0] 在最上 (急停), [1] 消息, [2] 进度/密码, [3] 内容, [4] 在最下 (底页)
    /// </summary>
    public class MainVM : VMBase
    {
        public ObservableCollection<FrameworkElement> views { get; } = new ObservableCollection<FrameworkElement>(new FrameworkElement[5]);
    }
}
