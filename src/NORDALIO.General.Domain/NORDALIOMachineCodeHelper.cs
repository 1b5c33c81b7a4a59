using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace NORDALIO.General.Domain
{
    public class NORDALIOMachineCodeHelper
    {
        /// <summary>
        /// 机器码
        /// </summary>
        static object locker_SN = new object();

        static string SynSN { get; set; }
        public static string GetSynSN()
        {
            lock (locker_SN)
            {
                /*根据硬盘确定机器码*/

                if (string.IsNullOrEmpty(SynSN))
                {
                    var a = GetDiskID();
                    var b = GetDiskC_ID();
                    if (!string.IsNullOrEmpty(a + b))
                    {
                        SynSN = a + "|" + b;
                    }
                    else
                    {
                        /*根据系统guid确定机器码*/
                        SynSN = GetmMachineID();
                    }
                }
            }
            return SynSN;
        }

        private static byte[] Compress(byte[] rawData)
        {
            MemoryStream ms = new MemoryStream();
            GZipStream compressedzipStream = new GZipStream(ms, CompressionLevel.Optimal, true);
            compressedzipStream.Write(rawData, 0, rawData.Length);

            compressedzipStream.Close();
            return ms.ToArray();//使用流并不是所有字符 都有压缩效果

        }

        private static string EncSN(string sn)
        {
            return GZipCompressString(sn);
        }

        private static void GetAllValue(EMachineName type, Action<ManagementObject> func)
        {
            if (func == null) return;
            try
            {
                using (var managementClass = new ManagementClass(type.ToString()))
                {
                    using (var moc = managementClass.GetInstances())
                    {
                        foreach (ManagementObject disk in moc)
                        {
                            try
                            {
                                func.Invoke(disk);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 获取c盘机器码
        ///
        /// </summary>
        /// <returns></returns>
        private static string GetDiskC_ID()
        {
            string hdInfo = "";
            GetOneValue(EMachineName.Win32_LogicalDisk, (disk) =>
            {
                var deviceID = disk.Properties["DeviceID"].Value;
                if (deviceID == null)
                {
                    return false;
                }
                if (!deviceID.ToString().Equals("C:", StringComparison.OrdinalIgnoreCase))
                    return false;
                hdInfo = disk.Properties["VolumeSerialNumber"].Value.ToString();
                return true;
            });
            return hdInfo.Trim();
        }
        /// <summary>
        /// 获取第0个硬盘机器码信息
        /// </summary>
        /// <returns></returns>
        private static string GetDiskID()
        {
            string DiskID = "";
            GetOneValue(EMachineName.Win32_DiskDrive, mo =>
            {
                DiskID = "";
                if (mo.Properties["InterfaceType"].Value == null)
                    return false;
                /*索引=0的机器码*/
                string tPN = mo.Properties["DeviceID"].Value.ToString();
                if (String.IsNullOrWhiteSpace(tPN))
                    return false;
                var tps = tPN.Split("PHYSICALDRIVE");
                if (tps.Length < 2)
                    return false;
                tPN = tps[1];
                if (!int.TryParse(tPN, out int idx) || idx != 0)
                    return false;

                if (mo.Properties["SerialNumber"].Value != null)
                {
                    DiskID += mo.Properties["SerialNumber"].Value.ToString().Replace(' ', '_');
                }
                if (mo.Properties["FirmwareRevision"].Value != null)
                {
                    DiskID += mo.Properties["FirmwareRevision"].Value.ToString().Replace(' ', '_');
                }
                if (mo.Properties["Caption"].Value != null)
                {
                    DiskID += mo.Properties["Caption"].Value.ToString().Replace(' ', '_');
                }
                return true;
            });
            return DiskID;
        }
        /// <summary>
        /// 获取加密狗SN码
        /// </summary>
        /// <returns></returns>
        [SupportedOSPlatform("windows")]
        private static string GetDogSN()
        {
            string ret = GetSynSN();
            List<string> snes = GetEnableNetCarSettingIDList();
            snes.Insert(0, ret);
            return EncSN(String.Join("|", snes));
        }

        private static List<string> GetEnableNetCarSettingIDList()
        {
            List<string> result = new List<string>();
            GetAllValue(EMachineName.Win32_NetworkAdapterConfiguration, mo =>
            {
                if (!(bool)mo["IPEnabled"]) return;

                result.Add(mo.Properties["SettingID"].Value.ToString());
            });
            return result;
        }
        /// <summary>
        ///  获取系统指定标记Machine—GUID
        /// </summary>
        /// <returns></returns>
        private static string GetMachineGuid()
        {
            string mGuid = null;
            string path = @"SOFTWARE\Microsoft\Cryptography";
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(path);
            if (rk != null)
            {
                var mkObj = rk.GetValue("MachineGuid");
                if (mkObj != null)
                {
                    mGuid = mkObj.ToString();
                }
            }
            return mGuid;
        }
        /// <summary>
        /// 获取当前机器码核心信息，并且兼容net6.0
        /// </summary>
        /// <returns></returns>
        [SupportedOSPlatform("windows")]
        private static string GetmMachineID()
        {
            return GetMachineGuid().Replace("|", "") + "|";
        }
        /// <summary>
        /// 获取1个信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="func"></param>
        private static void GetOneValue(EMachineName type, Func<ManagementObject, bool> func)
        {
            if (func == null) return;
            try
            {
                using (var managementClass = new ManagementClass(type.ToString()))
                {
                    using (var moc = managementClass.GetInstances())
                    {
                        foreach (ManagementObject disk in moc)
                        {
                            try
                            {
                                if (func.Invoke(disk))
                                    break;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private static string GZipCompressString(string rawString)
        {
            if (string.IsNullOrEmpty(rawString) || rawString.Length == 0)
            {
                return "";
            }
            else
            {
                byte[] rawData = Encoding.UTF8.GetBytes(rawString.ToString());
                return Convert.ToBase64String(Compress(rawData));
            }
        }

        public enum EMachineName
        {
            //
            // 摘要:
            //     Win32_Processor
            Win32_Processor = 0,
            //
            // 摘要:
            //     Win32_PhysicalMemory
            Win32_PhysicalMemory = 1,
            //
            // 摘要:
            //     Win32_Keyboard
            Win32_Keyboard = 2,
            //
            // 摘要:
            //     Win32_PointingDevice
            Win32_PointingDevice = 3,
            //
            // 摘要:
            //     Win32_FloppyDrive
            Win32_FloppyDrive = 4,
            //
            // 摘要:
            //     Win32_DiskDrive
            Win32_DiskDrive = 5,
            //
            // 摘要:
            //     Win32_CDROMDrive
            Win32_CDROMDrive = 6,
            //
            // 摘要:
            //     Win32_BaseBoard
            Win32_BaseBoard = 7,
            //
            // 摘要:
            //     Win32_BIOS
            Win32_BIOS = 8,
            //
            // 摘要:
            //     Win32_ParallelPort
            Win32_ParallelPort = 9,
            //
            // 摘要:
            //     Win32_SerialPort
            Win32_SerialPort = 10,
            //
            // 摘要:
            //     Win32_SerialPortConfiguration
            Win32_SerialPortConfiguration = 11,
            //
            // 摘要:
            //     Win32_SoundDevice
            Win32_SoundDevice = 12,
            //
            // 摘要:
            //     Win32_SystemSlot
            Win32_SystemSlot = 13,
            //
            // 摘要:
            //     Win32_USBController
            Win32_USBController = 14,
            //
            // 摘要:
            //     Win32_NetworkAdapter
            Win32_NetworkAdapter = 15,
            //
            // 摘要:
            //     Win32_NetworkAdapterConfiguration
            Win32_NetworkAdapterConfiguration = 16,
            //
            // 摘要:
            //     Win32_Printer
            Win32_Printer = 17,
            //
            // 摘要:
            //     Win32_PrinterConfiguration
            Win32_PrinterConfiguration = 18,
            //
            // 摘要:
            //     Win32_PrintJob
            Win32_PrintJob = 19,
            //
            // 摘要:
            //     Win32_TCPIPPrinterPort
            Win32_TCPIPPrinterPort = 20,
            //
            // 摘要:
            //     Win32_POTSModem
            Win32_POTSModem = 21,
            //
            // 摘要:
            //     Win32_POTSModemToSerialPort
            Win32_POTSModemToSerialPort = 22,
            //
            // 摘要:
            //     Win32_DesktopMonitor
            Win32_DesktopMonitor = 23,
            //
            // 摘要:
            //     Win32_DisplayConfiguration
            Win32_DisplayConfiguration = 24,
            //
            // 摘要:
            //     Win32_DisplayControllerConfiguration
            Win32_DisplayControllerConfiguration = 25,
            //
            // 摘要:
            //     Win32_VideoController
            Win32_VideoController = 26,
            //
            // 摘要:
            //     Win32_VideoSettings
            Win32_VideoSettings = 27,
            //
            // 摘要:
            //     Win32_TimeZone
            Win32_TimeZone = 28,
            //
            // 摘要:
            //     Win32_SystemDriver
            Win32_SystemDriver = 29,
            //
            // 摘要:
            //     Win32_DiskPartition
            Win32_DiskPartition = 30,
            //
            // 摘要:
            //     Win32_LogicalDisk
            Win32_LogicalDisk = 31,
            //
            // 摘要:
            //     Win32_LogicalDiskToPartition
            Win32_LogicalDiskToPartition = 32,
            //
            // 摘要:
            //     Win32_LogicalMemoryConfiguration
            Win32_LogicalMemoryConfiguration = 33,
            //
            // 摘要:
            //     Win32_PageFile
            Win32_PageFile = 34,
            //
            // 摘要:
            //     Win32_PageFileSetting
            Win32_PageFileSetting = 35,
            //
            // 摘要:
            //     Win32_BootConfiguration
            Win32_BootConfiguration = 36,
            //
            // 摘要:
            //     Win32_ComputerSystem
            Win32_ComputerSystem = 37,
            //
            // 摘要:
            //     Win32_OperatingSystem
            Win32_OperatingSystem = 38,
            //
            // 摘要:
            //     Win32_StartupCommand
            Win32_StartupCommand = 39,
            //
            // 摘要:
            //     Win32_Service
            Win32_Service = 40,
            //
            // 摘要:
            //     Win32_Group
            Win32_Group = 41,
            //
            // 摘要:
            //     Win32_GroupUser
            Win32_GroupUser = 42,
            //
            // 摘要:
            //     Win32_UserAccount
            Win32_UserAccount = 43,
            //
            // 摘要:
            //     Win32_Process
            Win32_Process = 44,
            //
            // 摘要:
            //     Win32_Thread
            Win32_Thread = 45,
            //
            // 摘要:
            //     Win32_Share
            Win32_Share = 46,
            //
            // 摘要:
            //     Win32_NetworkClient
            Win32_NetworkClient = 47,
            //
            // 摘要:
            //     Win32_NetworkProtocol
            Win32_NetworkProtocol = 48
        }
    }
}
