/*
 * Local bus payloads: PayMentEvent reports money or coins received, and PayClickEvent reports a
 * chosen payment type or an exit request.
 */
using Volo.Abp.EventBus;

namespace NORDALIO.Player.Services.PayMent
{
    public class PayMentEvent
    {
        public string Message { get; set; }
        public decimal Money { get; set; }
        public int Coin { get; set; }
    }

    public class PayClickEvent
    {
        public bool Exit { get; internal set; }
        public NormalModels.EPayType Type { get; set; }
    }
}
