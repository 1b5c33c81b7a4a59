/*
 * Reads whole streams or files into byte arrays and writes byte arrays or UTF-8 text to files.
 */
using System;
using System.IO;

namespace NORDALIO.General.Domain
{
    public class FileUtil
    {
        private const bool use_md5 = true;

        /// <summary>
        /// Copies in 32 KB chunks until Read returns zero, so the stream's length need not be
        /// known.
        /// </summary>
        public static byte[] ReadFully(Stream stream)//文件
        {
            byte[] buffer = new byte[32768];
            using (MemoryStream ms = new MemoryStream())
            {
                while (true)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        return ms.ToArray();
                    ms.Write(buffer, 0, read);
                }
            }
        }
        /// <summary>
        /// Doubles the buffer as needed; when it fills, one extra byte is read to tell the end of
        /// the data from more data. Example: BufferLen 4 and a 5-byte stream read 4 bytes, find a
        /// fifth, move to an 8-byte buffer and return a 5-byte copy. A stream that ends exactly at
        /// the buffer size returns the buffer itself.
        /// </summary>
        public static byte[] Read2Buffer(Stream stream, int BufferLen)
        {
            if (BufferLen < 1)
                BufferLen = 32768;
            byte[] buffer = new byte[BufferLen];
            int pos = 0;
            int read;
            while ((read = stream.Read(buffer, pos, buffer.Length - pos)) > 0)
            {
                pos += read;
                if (pos == buffer.Length)
                {
                    int extra = stream.ReadByte();
                    if (extra == -1)
                        return buffer;
                    byte[] newBuffer = new byte[buffer.Length * 2];
                    Array.Copy(buffer, newBuffer, buffer.Length);
                    newBuffer[pos] = (byte)extra;
                    buffer = newBuffer;
                    pos++;
                }
            }
            byte[] ret = new byte[pos];
            Array.Copy(buffer, ret, pos);
            return ret;
        }

        public static string ReadEasy_STR(string file)
        {
            return System.Text.Encoding.UTF8.GetString(ReadEasy(file));
        }

        public static byte[] ReadEasy(string file)
        {
            byte[] data = new byte[0];
            // A missing file gives an empty array rather than an exception.
            if (!File.Exists(file)) return data;

            using (var fs = File.OpenRead(file))
            {
                data = new byte[fs.Length];
                fs.Read(data, 0, data.Length);
                fs.Close();
            }
            return data;
        }

        public static void WriteEasy_STR(string file, string str)
        {
            WriteEasy(file, System.Text.Encoding.UTF8.GetBytes(str));
        }
        public static void WriteEasy(string file, byte[] bs)
        {
            using (var fs = File.OpenWrite(file))
            {
                // OpenWrite does not truncate, so setting the length drops old bytes beyond the
                // new content.
                fs.SetLength(bs.Length);
                fs.Write(bs);
                fs.Close();
            }
        }

        /// <summary>
        /// Fills data completely, or throws EndOfStreamException if the stream ends first.
        /// </summary>
        public static void SafeRead(Stream stream, byte[] data)
        {
            int offset = 0;
            int remaining = data.Length;
            while (remaining > 0)
            {
                int read = stream.Read(data, offset, remaining);
                if (read <= 0)
                    throw new EndOfStreamException
                        ("文件读取到" + read.ToString() + "失败！");
                remaining -= read;
                offset += read;
            }
        }
    }
}
