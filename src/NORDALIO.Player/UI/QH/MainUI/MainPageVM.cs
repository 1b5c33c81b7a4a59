using System.Windows;
using System.Windows.Media;
using NORDALIO.Player.QH.UI;

namespace NORDALIO.UI.QH.MainUI
{
    /// <summary>
    /// 主页: 游戏每页 8 个, 分类, 左右箭头
    /// </summary>
    public class MainPageVM : VMBase
    {
        private readonly UIRPC_Server ui;

        public MainPageVM(UIRPC_Server ui)
        {
            this.ui = ui;
        }

        /// <summary>
        /// 一页游戏 (最多 8 个)
        /// </summary>
        public class GamePage
        {
            public List<GameDto> Games { get; set; }
        }

        public class CategoryDto : VMBase
        {
            public string Name { get; set; }
            public bool Selected { get; set; }
        }

        public List<GamePage> Bind_Games { get; set; } = new List<GamePage>();
        /// <summary>
        /// 当前页
        /// </summary>
        public int GameLs_index { get; set; }
        /// <summary>
        /// 页内焦点, -1 没有
        /// </summary>
        public int Bind_Index { get; set; } = -1;
        public int CurrentIndex => GameLs_index * 8 + Bind_Index;
        public List<CategoryDto> Bind_Cats { get; } = Enumerable.Range(0, 6).Select(o => new CategoryDto()).ToList();
        public int b_CategoryIndex { get; set; }
        public bool? b_Selected_LeftArrow { get; set; }
        public bool? b_Selected_RightArrow { get; set; }
        public bool b_Enable { get; set; } = true;
        /// <summary>
        /// 在线座位数
        /// </summary>
        public int b_Online { get; set; }
        public Visibility b_LogoVis { get; set; } = Visibility.Collapsed;
        public Visibility b_LogoVis2 { get; set; }
        public ImageSource b_Logo { get; set; }

        public System.Windows.Input.ICommand c_ClickGame => new RelayCommand(o =>
        {
            ui.SendClickContent(Bind_Games.SelectMany(t => t.Games).ToList().IndexOf((GameDto)o));
        });

        public void ClickPre()
        {
            if (GameLs_index > 0)
            {
                this.RS(o => o.GameLs_index, GameLs_index - 1);
            }
        }

        public void ClickNext()
        {
            if (GameLs_index < Bind_Games.Count - 1)
            {
                this.RS(o => o.GameLs_index, GameLs_index + 1);
            }
        }

        public System.Windows.Input.ICommand c_Pre => new RelayCommand(ClickPre);

        public System.Windows.Input.ICommand c_Next => new RelayCommand(ClickNext);

        public System.Windows.Input.ICommand c_ClickCategory => new RelayCommand(o => ui.SendClickCategory(Bind_Cats.IndexOf((CategoryDto)o)));

        public System.Windows.Input.ICommand c_ClickSearch => new RelayCommand(o => ui.SendClickSearch((string)o));

        public System.Windows.Input.ICommand c_tool => new RelayCommand(() => ui.SendClickTool());
    }
}
