/*
 * A call message plus reply fields. The same type carries a request to the server and the answer
 * back, and ask tells which direction it is going.
 */
using Newtonsoft.Json;
using System.Threading;

namespace NORDALIO.General.Application.RPC
{
    public class RPC_Result : RPC_JSON
    {
        public string msg { get; set; }

        public string result { get; set; }

        public bool success { get; set; }
        public bool ask { get; set; }
        public InvokeType invoke { get; set; }

        /// <summary>
        /// Not serialized: each parsed instance gets its own unsignalled event, which Send waits on
        /// and S_recive sets.
        /// </summary>
        [JsonIgnore]
        public AutoResetEvent reciveFlag = new AutoResetEvent(false);
    }
}
