/*
 * Builds the UI RPC transport while services are configured: a UDP endpoint listening on port
 * 19214 that sends to loopback port 19213. It is published to AppStates and UIConnectInit before
 * the container exists, and an IRPCReceive client proxy is created over it. UIRpcService and
 * UIRpcClientAdapter are registered as singletons, and several interfaces resolve to each through
 * factories.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using NORDALIO.General.Application.RPC;
using NORDALIO.General.Share;
using NORDALIO.Player._U3D;
using NORDALIO.Player.QH.Worker;
using NORDALIO.Player.QH.UI;
using static NORDALIO.Player.QH.UI.UIRPC_Client;
using NORDALIO.Player.QH;
using NORDALIO.Player.Services;
using NORDALIO.Player.Services.Connects;
using NORDALIO.Player.Services.PassWord;
using NORDALIO.Player.Services.Utils;
using NORDALIO.RPC;
using Volo.Abp;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace NORDALIO.Player._U3D
{
    public class UIModule : AbpModule
    {
        /// <summary>
        /// Static, so the transport and proxy are shared by every module instance and replaced if
        /// ConfigureServices runs again.
        /// </summary>
        static RPC_UDP udp;
        static IRPCReceive client;
        static RPCUtil2 util = new RPCUtil2();
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            udp = new RPC_UDP(local: new System.Net.IPEndPoint(System.Net.IPAddress.Any, 19214),
                              remote: new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 19213));

            AppStates.U3dConnect = udp; 
            UIConnectInit.udp = udp;
            // The proxy is created once here and registered below as a fixed instance.
            client = util.CreatClient<IRPCReceive>(udp);

            context.Services.AddSingleton<EncryptShow>();
            context.Services.AddSingleton<UIConnectInit>();
            context.Services.AddSingleton<UIRpcService>();
            // Forwarding through GetRequiredService makes every one of these interfaces resolve to
            // the single UIRpcService rather than to separate instances.
            context.Services.AddSingleton<IRPCSend>(s => s.GetRequiredService<UIRpcService>());
            context.Services.AddSingleton<IUIInit>(s => s.GetRequiredService<UIRpcService>());
            context.Services.AddSingleton<IUI_Server_Ver>(s => s.GetRequiredService<UIRpcService>());
            //-------------- Send Start ---------------------
            context.Services.AddSingleton<IRPCReceive>(s => client);
            context.Services.AddSingleton<UIRpcClientAdapter>();
            //状态更新类
            context.Services.AddSingleton<IUI_Client_PassWord>(s => s.GetRequiredService<UIRpcClientAdapter>());
            context.Services.AddSingleton<IUI_Client_Pay>(s => s.GetRequiredService<UIRpcClientAdapter>());
            context.Services.AddSingleton<IUI_Client_ShowProcess>(s => s.GetRequiredService<UIRpcClientAdapter>());
            context.Services.AddSingleton<IUI_Client_Logo>(s => s.GetRequiredService<UIRpcClientAdapter>());
            context.Services.AddSingleton<IUI_Client_LoadGames>(s => s.GetRequiredService<UIRpcClientAdapter>());
            context.Services.AddSingleton<IUI_Client_Net>(s => s.GetRequiredService<UIRpcClientAdapter>()); 
            context.Services.AddSingleton<IUI_Client_Ver>(s => s.GetRequiredService<UIRpcClientAdapter>()); 
            context.Services.AddSingleton<IUI_Client_Reports>(s => s.GetRequiredService<UIRpcClientAdapter>());
            //-------------- Send End -----------------------
        }
    }
}
