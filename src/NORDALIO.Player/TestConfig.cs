namespace NORDALIO.Player
{
    public class TestConfig
    {
        public string Test { get; set; }
    }
}
