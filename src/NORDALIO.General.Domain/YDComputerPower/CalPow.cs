using System;
using System.Collections.Generic;
using System.Linq;

namespace NORDALIO.General.Domain.YDComputerPower
{
    /// <summary>
    /// 计算1分钟平均耗电计算
    /// </summary>
    public class CalPow
    {
        private static List<Tuple<DateTime, float>> pws = new List<Tuple<DateTime, float>>();
        /// <summary>
        /// 根据新值获计算得到平均值
        /// </summary>
        /// <returns></returns>
        public static float Cal(float p)
        {
            pws.Add(new Tuple<DateTime, float>(DateTime.Now, p));
            pws.RemoveAll(o => (DateTime.Now - o.Item1) >= TimeSpan.FromMinutes(1));
            return pws.Select(o => o.Item2).ToList().Average();
        }
    }
}
