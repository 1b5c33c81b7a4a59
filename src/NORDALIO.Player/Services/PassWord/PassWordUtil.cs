/*
 * Checks an entered password against the manager or operator password stored in the database
 * settings. Matching ignores case. Empty input passes only when no password is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORDALIO.Player.Services.Database;

namespace NORDALIO.Player.Services.PassWord
{
    public class PassWordUtil
    {
        private static readonly List<string> PassWords = new()//不内置万能密码: 只认设置的管理员密码
        {
        };

        /// <summary>
        /// If both the input and the stored manager value are null or empty, the check passes. If
        /// the input is empty and a password is stored, it fails. Otherwise "abc" matches a stored
        /// "ABC".
        /// </summary>
        public static bool CheckManager(string pws, DBHelper db)
        {
            var managerpws = db.GetVal("管理员密码");

            if (string.IsNullOrEmpty(pws))
            {
                if (string.IsNullOrEmpty(managerpws))
                {
                    return true;
                }
                return false;
            }

            if (pws.Equals(managerpws, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else
            {
                return PassWords.Any(o => o.ToUpper() == pws.ToUpper());
            }
        }

        /// <summary>
        /// Uses the same rules as the manager check, but reads the operator key and has no fallback
        /// list.
        /// </summary>
        public static bool CheckEmployee(string pws, DBHelper db)
        {
            var employeepws = db.GetVal("操作员密码");
            if (string.IsNullOrEmpty(pws))
            {
                if (string.IsNullOrEmpty(employeepws))
                {
                    return true;
                }
                return false;
            }
            else if (pws.Equals(employeepws, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
