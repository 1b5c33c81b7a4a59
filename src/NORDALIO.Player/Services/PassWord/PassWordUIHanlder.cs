/*
 * Bridges the UI and the database for the password settings. Saving from the UI writes four stored
 * values, and switching to the 场地信息 tab reads the same four back and pushes them to the UI client.
 */
using NORDALIO.Player.QH.UI;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.PassWord
{
    public class PassWordUIHanlder
    {
        readonly DBHelper db;
        readonly UIRPC_Server ui;
        readonly UIRPC_Client uiClient;

        public PassWordUIHanlder(DBHelper db, UIRPC_Server ui, UIRPC_Client uiClient)
        {
            this.db = db;
            this.ui = ui;
            this.uiClient = uiClient;
        }
        /// <summary>
        /// Must run once, after construction; PassWordModule calls it at application
        /// initialization, and each extra call would add another pair of handlers.
        /// </summary>
        internal void Init()
        {
            ui.SavePW += (s, e) =>
            {
                db.SetVal("操作员密码", e.OpPW);
                db.SetVal("管理员密码", e.ManagerPW);
                db.SetVal("游戏开始倒计时", e.GameStartCountdown);
                db.SetVal("播放时间", e.PlayingTime);
            };
            ui.TabChanged += (s, e) =>
            {
                if (e == ETabName.场地信息)
                {
                    var d = new SavePWDto()
                    {
                        OpPW = db.GetVal("操作员密码"),
                        ManagerPW = db.GetVal("管理员密码"),
                        GameStartCountdown = db.GetVal<double>("游戏开始倒计时"),
                        PlayingTime = db.GetVal<double>("播放时间"),
                    };
                    uiClient.ShowPassWord(d);
                }
            };
        }
    }
}
