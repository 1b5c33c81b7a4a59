/*
 * Draws game codes at random without repeats: each draw removes its pick from a working list, and
 * an empty list is refilled from the source, so each entry is drawn once per pass. GetCurrentGame
 * returns the last pick, or null before any draw.
 */
namespace NORDALIO.Player.LoopTest
{
    public class RandomGameAlgorithm
    {
        //要播放的不重复
        public RandomGameAlgorithm(IEnumerable<string> enumerable)
        {
            this.enumerable = enumerable;
            playList = new List<string>();
            playList.AddRange(enumerable);
        }
        IEnumerable<string> enumerable;
        List<string> playList;

        /// <summary>
        /// 获取当前游戏
        /// </summary>
        /// <returns></returns>
        public string GetCurrentGame()
        {
            return current;
        }
        string current;

        /// <summary>
        /// 打印游戏并将其从待选池中取出
        /// </summary>
        /// <returns></returns>
        public string OutputCurrentGame()
        {
            if (playList.Count <= 0)
            {
                playList.AddRange(enumerable);
            }
            var index = rnd.Next(playList.Count);
            current = playList[index];
            playList.RemoveAt(index);
            return current;

        }

        Random rnd = new Random();
    }
}
