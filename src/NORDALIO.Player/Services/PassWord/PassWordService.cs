/*
 * Checks an entered password against the manager and employee passwords stored in the database. It
 * records the resulting access level in State and shows or hides the maintenance tabs on the UI to
 * match.
 */
using System;
using Quartz;
using Volo.Abp.BackgroundWorkers.Quartz;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.PassWord
{
    public class PassWordService
    {
        readonly DBHelper db;
        readonly IUI_Client_PassWord ui;

        public PassWordService(DBHelper db, IUI_Client_PassWord ui)
        {
            this.db = db;
            this.ui = ui;
        }
        public PWState State { get; private set; } = PWState.无操控员密码;
        public event EventHandler<bool> InputPwChanged;
        DateTime lastTime;

        public enum PWState
        {
            无操控员密码,
            无管理员密码,
            有管理员密码,
        }

        /// <summary>
        /// A call less than one second after the previous checked call returns false without
        /// checking. A wrong password also returns false and leaves State and the tabs unchanged.
        /// </summary>
        public bool InputPw(string pw)
        {
            if (DateTime.Now - lastTime < TimeSpan.FromSeconds(1)) { return false; }
            else
            {
                lastTime = DateTime.Now;
            }
            if (PassWordUtil.CheckManager(pw, db))
            {
                this.State = PWState.有管理员密码;
            }
            else if (PassWordUtil.CheckEmployee(pw, db)) { this.State = PWState.无管理员密码; }
            else
            {
                return false;
            }
            // The five tabs are visible only at 有管理员密码; an employee password hides them.
            var b = State == PWState.有管理员密码;
            ui.SetTabShow(ETabName.模拟游戏, b);
            ui.SetTabShow(ETabName.系统维护, b);
            ui.SetTabShow(ETabName.键盘布局, b);
            ui.SetTabShow(ETabName.离线卡片, b);
            ui.SetTabShow(ETabName.场地信息, b);

            return true;
        }

        /// <summary>
        /// Resets State, going straight to 无管理员密码 when the 需要操控员密码 setting is false; always returns
        /// true.
        /// </summary>
        internal bool EnterPW()
        {
            State = PWState.无操控员密码;
            if (!db.GetVal<bool>("需要操控员密码"))
            {
                State = PWState.无管理员密码;
            }
            return true;
        }
    }
}
