// NORDALIO.General.Share types the RPC files use.
using System;

namespace NORDALIO.General.Share
{
    // A text channel: Write sends one message, Recive is raised for each message that arrives.
    public interface IRPCWriterReader
    {
        event EventHandler<string> Recive;
        void Write(string str);
    }

    public interface IRPCUtil
    {
        T CreatClient<T>(IRPCWriterReader s);
        void CreatServer<T>(IRPCWriterReader sender, Func<T> factory);
    }
}
