using System.Windows;
using NORDALIO.UI.QH.Pub;

namespace NORDALIO.UI.QH.DetailsUI
{
    /// <summary>
    /// 写详情页
    /// </summary>
    public class ContentDetailsVMHandler
    {
        protected readonly ContentDetailsVM vm;
        /// <summary>
        /// 座位号 → 座位
        /// </summary>
        protected readonly SortedDictionary<int, ContentDetailsVM.SeatDto> seats = new SortedDictionary<int, ContentDetailsVM.SeatDto>();

        public ContentDetailsVMHandler(ContentDetailsVM vm)
        {
            this.vm = vm;
        }

        public void SetOnlinePeople(int chair, bool online)
        {
            SetSeat(chair, o => o.Online = online);
        }

        protected void SetSeat(int chair, Action<ContentDetailsVM.SeatDto> set)
        {
            lock (seats)
            {
                if (!seats.TryGetValue(chair, out var seat))
                {
                    seats[chair] = seat = new ContentDetailsVM.SeatDto { Index = chair };
                }
                set(seat);
                vm.RS(o => o.b_Seats, seats.Values.Where(o => o.Online).ToList());
            }
        }

        public void SetGameIntroduce(string v) => vm.RS(o => o.b_Introduce, v);

        public void SetGameName(string v) => vm.RS(o => o.b_Name, v);

        public void SetGameImg(string path) => vm.RS(o => o.b_Img, ImageHelper.LoadImage(path));

        public void SetHot(int v) => vm.RS(o => o.b_Hot, v);

        public void SetStar(int v) => vm.RS(o => o.b_Star, v);

        public void SetType(string v) => vm.RS(o => o.b_Type, v);

        public void SetTips(IEnumerable<string> v) => vm.RS(o => o.b_Tips, v?.ToList());

        public void SetTime(string v) => vm.RS(o => o.b_Time, v);

        public void SetPrice(string v) => vm.RS(o => o.b_Price, v);

        public void SetFavorite(bool e)
        {
            vm.RS(o => o.b_Favorite, e ? Visibility.Visible : Visibility.Collapsed);
            vm.RS(o => o.b_Favorite_N, e ? Visibility.Collapsed : Visibility.Visible);
        }

        public void SetLogo(string path)
        {
            vm.RS(o => o.b_Logo, ImageHelper.LoadImage(path));
            vm.RS(o => o.b_LogoVis, Visibility.Visible);
            vm.RS(o => o.b_LogoVis2, Visibility.Collapsed);
        }
    }
}
