using System;
using NORDALIO.Player.QH.UI;
using NORDALIO.UI.QH;

namespace NORDALIO.UI.QH.MainUI
{
    /// <summary>
    /// 主界面上的一个游戏 (Img: the WPF UI puts an ImageSource there)
    /// </summary>
    public class GameDto : VMBase
    {
        public object Img { get; set; }
        public string HotStr { get; set; }
        public int Star { get; set; }
        public bool Selected { get; set; }
    }

    public static class GameDtoExt
    {
        /// <summary>
        /// 星级: 设置了(1-5)就用它, 否则随机 3-5
        /// </summary>
        public static int RandomStar(this UIRPC_Client.GameLoadDto dto)
            => dto.Star >= 1 && dto.Star <= 5 ? dto.Star : Random.Shared.Next(3, 6);
    }
}
