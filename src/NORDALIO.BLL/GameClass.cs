/*
 * Links a game code to a class index, flagging whether the game belongs there.
 */
using System;
using NORDALIO.SQL.Sugar;

namespace NormalModels
{
    public class GameClass: NORDALIO.SQL.Sugar.EntityBase
    {
        public String GameCode { get; set; }
        public Int32 ClassIndex { get; set; }
        /// <summary>
        /// 归属该类
        /// </summary>
        public bool IsBelong { get; set; }
    }
}
