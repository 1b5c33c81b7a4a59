namespace NORDALIO.UI.QH.DetailsUI
{
    /// <summary>
    /// 写详情页 (QH): 还有选中的座位
    /// </summary>
    public class ContentDetailsVMHandlerV2 : ContentDetailsVMHandler
    {
        public ContentDetailsVMHandlerV2(ContentDetailsVM2 vm) : base(vm)
        {
        }

        public void SetSelectedPeople(int chair, bool s)
        {
            SetSeat(chair, o => o.Selected = s);
        }
    }
}
