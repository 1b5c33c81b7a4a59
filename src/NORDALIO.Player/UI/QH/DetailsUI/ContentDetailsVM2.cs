using NORDALIO.Player.QH.UI;

namespace NORDALIO.UI.QH.DetailsUI
{
    /// <summary>
    /// 详情页 (QH): 可选座位
    /// </summary>
    public class ContentDetailsVM2 : ContentDetailsVM
    {
        public ContentDetailsVM2(UIRPC_Server ui) : base(ui)
        {
        }

        public System.Windows.Input.ICommand c_SelectedChair => new RelayCommand(o => ui.SendSelectedChair((int)o));
    }
}
