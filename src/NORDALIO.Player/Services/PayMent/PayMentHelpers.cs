namespace NORDALIO.Player.Services.PayMent
{
    internal static class PayMentHelpers
    {
        public static int GetCurrentCoin(decimal money, decimal rate)
        {
            if (rate <= 0) { rate = 1; }
            return (int)System.Math.Floor(money / rate);
        }
    }
}
