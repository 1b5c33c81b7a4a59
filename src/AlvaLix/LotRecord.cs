using System.Collections.Generic;

namespace AlvaLix
{
    //一个IOT模块（以太网板）：UDP查询回复的data（ip/name/id），TCP端口Com，轴列表和TCP连接
    public class LotRecord
    {
        public string ip { get; set; }
        public string name { get; set; }
        public string id { get; set; }
        public string Com { get; set; }
        public List<Cls_Servo> ServoList { get; set; } = new List<Cls_Servo>();
        public Cls_SocketTCP Socket = new Cls_SocketTCP();
    }
}
