namespace NORDALIO.UI.QH.MainUI
{
    /// <summary>
    /// 写主页
    /// </summary>
    public class MainPageVMHandler
    {
        private readonly MainPageVM vm;
        private readonly HashSet<int> online = new HashSet<int>();

        public MainPageVMHandler(MainPageVM vm)
        {
            this.vm = vm;
        }

        /// <summary>
        /// 游戏按 8 个一页, 回到第一页, 没有焦点
        /// </summary>
        public void LoadGames(GameDto[] games)
        {
            var pages = games.Chunk(8).Select(o => new MainPageVM.GamePage { Games = o.ToList() }).ToList();
            vm.RS(o => o.Bind_Games, pages);
            vm.RS(o => o.GameLs_index, 0);
            vm.RS(o => o.Bind_Index, -1);
        }

        public void SetOnline(int num, bool connected)
        {
            if (connected)
            {
                online.Add(num);
            }
            else
            {
                online.Remove(num);
            }
            vm.RS(o => o.b_Online, online.Count);
        }
    }
}
