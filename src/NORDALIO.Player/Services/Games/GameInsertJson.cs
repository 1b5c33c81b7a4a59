/*
 * Declares a public class whose only member is an empty constructor.
 */
using Newtonsoft.Json;

namespace NORDALIO.Player.Services.Games
{
    public class GameInsertJson
    {
        public GameInsertJson()
        {
        }
    }
}
