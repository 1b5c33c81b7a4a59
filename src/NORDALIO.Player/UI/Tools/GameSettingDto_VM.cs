using System.Collections.Generic;

namespace NORDALIO.Player.UI.Tools
{
    /// <summary>
    /// 内容设置: 一个游戏的单价, 排序, 星级, 时长, 标签
    /// </summary>
    public class GameSettingDto_VM
    {
        public string GameCode { get; set; }
        public string GameName { get; set; }
        public decimal Price { get; set; }
        public int Sorting { get; set; }
        public int Stars { get; set; }
        public int Time { get; set; }
        public IEnumerable<string> Tips { get; set; }
    }
}
