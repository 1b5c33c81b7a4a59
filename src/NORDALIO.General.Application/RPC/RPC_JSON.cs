/*
 * Wire shape of a call: the method name, the positional arguments and the index that pairs a reply
 * with its request.
 */
namespace NORDALIO.General.Application.RPC
{
    public class RPC_JSON
    {
        public object[] args { get; set; }

        public int index { get; set; }

        public string name { get; set; }
    }
}
