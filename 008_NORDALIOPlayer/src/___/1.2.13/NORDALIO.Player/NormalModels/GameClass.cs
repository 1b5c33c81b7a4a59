namespace NormalModels
{
    public class GameClass
    {
        public int Id { get; set; }
        public string GameCode { get; set; }
        public int ClassIndex { get; set; }
        public bool IsBelong { get; set; }
    }
}
