namespace NormalModels
{

    public class GameTranslation
    {
        public int Id { get; set; }
        public string GameCode { get; set; }
        public string Name { get; set; }

        public string Introduce { get; set; }
        public int ThisLanID { get; set; }
    }
}
