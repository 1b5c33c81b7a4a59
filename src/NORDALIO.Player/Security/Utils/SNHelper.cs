using System.Globalization;
using System.IO.Compression;
using System.Text;
using NORDALIO.General.Domain;

namespace NORDALIO.Security.Utils
{
    /// <summary>
    /// 本机的机器码 (NORDALIOMachineCodeHelper.GetSynSN: 硬盘0的序列号|C盘卷序列号)
    /// </summary>
    public static class SNHelper
    {
        public static string GetHardWareID()
        {
            return NORDALIOMachineCodeHelper.GetSynSN().Split('|')[0];
        }

        public static uint GetdiskID()
        {
            var ss = NORDALIOMachineCodeHelper.GetSynSN().Split('|');
            return ss.Length > 1 && ss[1] != "" ? uint.Parse(ss[1], NumberStyles.HexNumber) : 0;
        }
    }

    /// <summary>
    /// 加密SN: 机器码|网卡... 经 GZip + Base64 (NORDALIOMachineCodeHelper 的 EncSN)
    /// </summary>
    public static class DogSNHelper
    {
        public static string DecSN(string sn)
        {
            using var gz = new GZipStream(new MemoryStream(Convert.FromBase64String(sn)), CompressionMode.Decompress);
            using var r = new StreamReader(gz, Encoding.UTF8);
            return r.ReadToEnd();
        }

        /// <summary>
        /// 加密SN 的硬盘号与C盘号都要与本机相同
        /// </summary>
        public static bool CheckSN_Normal(string sn, Action<string> log)
        {
            try
            {
                var ss = DecSN(sn).Split('|');
                var hw = ss[0].Replace("_", "") == SNHelper.GetHardWareID().Replace("_", "");
                log?.Invoke($"hardware id {(hw ? "ok" : "erro")}");
                var disk = (ss.Length > 1 && ss[1] != "" ? uint.Parse(ss[1], NumberStyles.HexNumber) : 0) == SNHelper.GetdiskID();
                log?.Invoke($"disk id {(disk ? "ok" : "erro")}");
                return hw && disk;
            }
            catch (Exception ex)
            {
                log?.Invoke(ex.Message);
                return false;
            }
        }
    }
}
