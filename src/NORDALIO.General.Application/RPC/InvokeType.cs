// InvokeType travels as an int in RPC_Result.invoke.
namespace NORDALIO.General.Application.RPC
{
    public enum InvokeType
    {
        同步等待 = 0,
        异步返回 = 1,
    }
}
