namespace NORDALIO.Player.Services.HW
{
    using System;

    /// <summary>
    /// 硬件读写 (串口 PortProcessor / UDP EasyUDP)
    /// </summary>
    public interface IHardWareWriter
    {
        event EventHandler<byte[]> Recive;

        void InitComponent();

        void Write(byte[] bytes, int offset, int count);
    }
}
