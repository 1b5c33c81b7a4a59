using System;
using System.Collections;
using System.IO;
using Renci.SshNet;

namespace AlvaLix
{
    //模块上的SFTP文件操作（动作文件上传、列表、时长、删除）
    public class SFTPOperation
    {
        SftpClient sftp;

        public SFTPOperation(string ip, string port, string user, string pwd)
        {
            sftp = new SftpClient(ip, Convert.ToInt32(port), user, pwd);
        }

        //上传，成功返回1
        public int Put(string localPath, string remotePath)
        {
            try
            {
                sftp.Connect();
                using (var file = File.OpenRead(localPath))
                {
                    sftp.UploadFile(file, remotePath);
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
            finally
            {
                sftp.Disconnect();
            }
        }

        //动作文件时长：最后一个点（26字节）的时间，16进制毫秒；没有时返回""
        public string Get(string remotePath)
        {
            try
            {
                sftp.Connect();
                byte[] bin = sftp.ReadAllBytes(remotePath);
                if (bin.Length < 26)
                {
                    return "";
                }
                int last = bin.Length / 26 * 26 - 26;
                return ((bin[last] << 24) | (bin[last + 1] << 16) | (bin[last + 2] << 8) | bin[last + 3]).ToString("X");
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                sftp.Disconnect();
            }
        }

        //列出目录里指定后缀的文件名
        public ArrayList GetFileList(string remotePath, string fileSuffix)
        {
            ArrayList list = new ArrayList();
            try
            {
                sftp.Connect();
                foreach (var file in sftp.ListDirectory(remotePath))
                {
                    if (file.IsRegularFile && file.Name.EndsWith(fileSuffix))
                    {
                        list.Add(file.Name);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                sftp.Disconnect();
            }
            return list;
        }

        public bool Delete(string remoteFile)
        {
            try
            {
                sftp.Connect();
                sftp.DeleteFile(remoteFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                sftp.Disconnect();
            }
        }
    }
}
