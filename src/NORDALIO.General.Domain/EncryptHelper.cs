/*
 * Derives DES keys from MD5 digests and uses them to encrypt strings to uppercase hex and back. It
 * also builds a six-character code from an account using the same encryption. EncString and
 * DesString hash the given key text, use eight hex characters as both key and IV, and run under
 * one static lock. ulEncString encrypts twice, first with a time-derived key stored in front of
 * the result and then with the caller's key. ulDesString removes the two layers in reverse order.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NORDALIO.General.Domain
{
    /// <summary>
    /// 注册机暂时弃用
    /// </summary>
    public static class EncryptHelper
    {
        static object BBLock = new object();
        public static string GetPassWord(string account)
        {
            // The account must be four characters that parse as an int followed by two digits;
            // anything else returns an empty string.
            if (account.Length != 6) return string.Empty;

            var p = account.Substring(0, 4);
            string x1S = account.Substring(4, 1), x2S = account.Substring(5, 1);
            int x1, x2, pK;

            try
            {
                pK = int.Parse(p);
                x1 = int.Parse(x1S);
                x2 = int.Parse(x2S);
            }
            catch
            {
                return string.Empty;
            }

            // Example: account 123456 gives p 1234, x1 5, x2 6 and key text 1234 + 30 = 1264.
            // Encrypting the four bytes fills one DES block, which gives 16 hex characters.
            var pKS = (pK + x1 * x2).ToString();


            var pw = EncString(p, pKS);


            return GetPw(pw, x1, x2);
        }

        /// <summary>
        /// Picks the characters at position 0, x1, x2, half the length, x1*x2 capped at length-2,
        /// and the last. In the 16-character example with x1 5 and x2 6, these are 0, 5, 6, 8, 14
        /// and 15.
        /// </summary>
        internal static string GetPw(string pw, int x1, int x2)
        {
            return (pw.Substring(0, 1)
                 + pw.Substring(x1, 1)
                 + pw.Substring(x2, 1)
                 + pw.Substring(pw.Length / 2, 1)
                 + pw.Substring(Math.Min(x1 * x2, pw.Length - 2), 1)
                 + pw.Substring(pw.Length - 1, 1)).ToUpper();
        }

        private static string MD5_String(string str)
        {
            var md5 = MD5.Create();
            var bs = Encoding.ASCII.GetBytes(str);
            var hashBytes = md5.ComputeHash(bs);
            var strB = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                strB.Append(hashBytes[i].ToString("X2"));
            }
            return strB.ToString();
        }

        /// <summary>
        /// Takes eight characters from the middle of the uppercase hex digest; as ASCII they give
        /// exactly the 8 bytes DES needs for key and IV.
        /// </summary>
        private static string GetKeyString(string str)
        {
            return MD5_String(str).Substring(12, 8);
        }

        public static string EncString(string pToEncrypt, string Key)
        {
            lock (BBLock)
            {
                Key = GetKeyString(Key);

                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);

                des.Key = Encoding.ASCII.GetBytes(Key);
                des.IV = Encoding.ASCII.GetBytes(Key);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock(); cs.Close();

                // 这个StringBuilder主要生成加密后密文的16进制表示
                StringBuilder ret = new StringBuilder();

                inputByteArray = ms.ToArray();
                foreach (byte b in inputByteArray)
                {
                    ret.AppendFormat("{0:X2}", b);
                }

                return ret.ToString();
            }
        }

        /// <summary>
        /// Reverses ulEncString. The outer decrypt yields the 8-character inner key followed by the
        /// inner hex, which decrypts to Base64 of UTF-16 text. Exceptions are swallowed, and outstr
        /// keeps what the last finished step assigned, empty if the first decrypt fails.
        /// </summary>
        public static string ulDesString(string str, string skey)
        {
            string outstr = "";
            try
            {
                #region

                string tmpkey = DesString(str, skey);
                string filekey = tmpkey.Substring(0, 8);
                outstr = DesString(tmpkey.Remove(0, 8), filekey);
                //解密原字符串ANSI化
                outstr = Encoding.Unicode.GetString(Convert.FromBase64String(outstr.ToString()));
                #endregion 过渡1
            }
            catch (Exception ex)
            {
            }
            return outstr;
        }

        public static string DesString(string pToDecrypt, string Key)
        {
            lock (BBLock)
            {
                Key = GetKeyString(Key);

                DESCryptoServiceProvider des = new DESCryptoServiceProvider();

                // Each pair of hex characters becomes one byte; an odd trailing character is
                // dropped.
                byte[] inputByteArray = new byte[pToDecrypt.Length / 2];
                for (int x = 0; x < pToDecrypt.Length / 2; x++)
                {
                    int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
                    inputByteArray[x] = (byte)i;
                }

                des.Key = Encoding.ASCII.GetBytes(Key);
                des.IV = Encoding.ASCII.GetBytes(Key);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock(); cs.Close();

                return Encoding.ASCII.GetString(ms.ToArray());
            }
        }



        public static string ulEncString(string sStr, string sKey)
        {
            //加一个ansi化，防止中文字符丢失
            string sBase64 = Convert.ToBase64String(Encoding.Unicode.GetBytes(sStr));

            // hh is the 12-hour clock, so each stamp occurs twice a day. It is hashed into the
            // 8-character inner key, which EncString hashes again.
            string sRandom = DateTime.Now.ToString("yyyyMMddhhmmss");
            sRandom = GetKeyString(sRandom);

            sStr = sRandom + EncString(sBase64, sRandom);
            sStr = EncString(sStr, sKey);

            return sStr;
        }
    }
}
