using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NORDALIO.General.Domain
{
    public class NORDALIODesHelper
    {
        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="input"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string EncString(string input, string key)
        {
            key = GetKeyString(key);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Encoding.Default.GetBytes(input);
            des.Key = ASCIIEncoding.ASCII.GetBytes(key);
            des.IV = ASCIIEncoding.ASCII.GetBytes(key);
            StringBuilder ret = new StringBuilder();

            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                    cs.Close();
                }
                inputByteArray = ms.ToArray();
            }
            return Convert.ToHexString(inputByteArray).ToUpper();
        }

        private static string GetKeyString(string key)
        {
            key = Md5Hash(key);
            return key.Substring(12, 8);
        }

        /// <summary>
        /// MD5 hash
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private static string Md5Hash(string input)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            return Convert.ToHexString(md5.ComputeHash(Encoding.Default.GetBytes(input))).ToUpper();
        }

        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="input"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string DesString(string input, string key)
        {
            key = GetKeyString(key);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = Convert.FromHexString(input);
            des.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
            des.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
            string TempS = "";
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(),
                    System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                    cs.Close();
                }
                TempS = System.Text.Encoding.ASCII.GetString(ms.ToArray());
            }
            return TempS;
        }
    }
}
