using NORDALIO.General.Share;

namespace NORDALIO.General.Application.RPC
{
    public class RPC_JSON
    {
        public string name { get; set; }
        public object[] args { get; set; }
        public int index { get; set; }
    }


    public class RPC_Result: RPC_JSON
    {
        public System.Threading.AutoResetEvent reciveFlag;
        public string msg { get; set; }
        public string result { get; set; }
        public bool success { get; set; }

        public bool ask { get; set; }

        public InvokeType invoke { get; set; }

    }
}
