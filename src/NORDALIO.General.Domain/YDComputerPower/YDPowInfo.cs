using System;
using System.Linq;

namespace NORDALIO.General.Domain.YDComputerPower
{
    /// <summary>
    /// QUATAFEN-充电宝
    /// </summary>
    public class YDPowInfo
    {
        /// <summary>
        /// 充电状态
        /// </summary>
        public EYDChargePower ChargePower { get; set; }

        /// <summary>
        /// 电量百分比
        /// </summary>
        public float Power { get; set; }

        /// <summary>
        /// 当前温度
        /// </summary>
        public float Tem { get; set; }

        /// <summary>
        /// 电压
        /// </summary>
        public float Voltage { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        public bool Init(params byte[] buf)
        {
            if (buf.Length == 14 && buf[0] == 0x77 && buf[1] == 0x0D)
            {
                if (buf[3] == 0x9D)
                {
                    var ar = buf.Skip(4).Take(4).ToArray();
                    Voltage = BitConverter.ToSingle(ar);
                    Power = (Voltage - 18.22f) / 4.7800007f;

                    var ar2 = buf.Skip(8).Take(4).ToArray();
                    Tem = BitConverter.ToSingle(ar2);
                }

                if (buf[12] == 0XFF)
                {
                    ChargePower = EYDChargePower.Charge;
                }

                if (buf[12] == 0X00)
                {
                    ChargePower = EYDChargePower.Discharge;
                }

                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return $"Power - [{this.Power * 100:F2}%] Voltage - [{this.Voltage:F2}V] Tem - [{this.Tem:F2}] [{this.ChargePower}]";
        }
    }
}
