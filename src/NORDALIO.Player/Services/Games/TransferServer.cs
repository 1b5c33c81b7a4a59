/*
 * Runs a TouchRpc TCP service on port 23300 and pushes files to its connected clients. Init must
 * run before SendFile, because SendFile uses the service that Init creates. For each client,
 * SendFile first asks CheckGame, pushes a file only on a true reply, and calls SetGame only after
 * a successful push.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TouchSocket.Core;
using TouchSocket.Rpc.TouchRpc;
using TouchSocket.Sockets;

namespace NORDALIO.Player.Services.Games
{
    class TransferServer
    {
        private TcpTouchRpcService fileService;

        public void SendFile()
        {
            var clients = fileService.GetClients();

            // Clients are handled concurrently; an exception for one client is caught and does not
            // stop the others.
            Parallel.ForEach(clients, client =>
            {
                try
                {
                    if(fileService.Invoke<bool>(client.ID,"CheckGame", InvokeOption.WaitInvoke))
                    {
                        if (fileService.PushFile(client.ID, new FileOperator()).IsSuccess())
                        {
                            fileService.Invoke(client.ID, "SetGame", InvokeOption.WaitInvoke);
                        }
                    }
                }
                catch (Exception e)
                {

                }
            });
        }

        void FileService_FileTransfering(TcpTouchRpcSocketClient arg1, FileOperationEventArgs arg2)
        {
            // Creates the target folder before an incoming file is saved, so the directory of the
            // save path exists.
            var path = Path.GetDirectoryName(arg2.SavePath);
            if(!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        internal void Init()
        {
            this.fileService = new TcpTouchRpcService();
            TouchSocketConfig config = new TouchSocketConfig();
            // The service listens on port 23300 and accepts clients that present the verify token.
            config
                .SetListenIPHosts(new IPHost[] { new IPHost(23300) })//绑定到本机本端口
                .SetVerifyToken("VERIFY_TOKEN_PLACEHOLDER")  //简易验证
                .ConfigureContainer(a =>
                {
                })
                .UsePlugin()
                .ConfigurePlugins(a =>
                {
                    // Attaches the directory-creating handler to file transfers.
                    a.Add<TouchRpcActionPlugin<TcpTouchRpcSocketClient>>().SetFileTransfering(FileService_FileTransfering);
                });
            // If setup or start throws, the exception is caught and Init returns normally.
            try
            {
                this.fileService.Setup(config).Start();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
