/*
 * Keeps the drive name passed to its constructor, and Start runs SaveHost and then SendToSlave in
 * that fixed order.
 */
using Newtonsoft.Json;

namespace NORDALIO.Player.Services.Games
{
    class GameInsertSearch
    {
        private string driveName;

        public GameInsertSearch(string driveName)
        {
            this.driveName = driveName;
        }

        internal void Start()
        {
            SaveHost();
            SendToSlave();
        }

        /// <summary>
        /// 发到从机
        /// </summary>
        private void SendToSlave()
        {
        }

        private void SaveHost()
        {
        }
    }

}
