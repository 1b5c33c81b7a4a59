namespace NormalModels
{

    public class NameTranslation
    {
        public int Id { get; set; }

        public int ThisLanID { get; set; }
        public string Name { get; set; }

        public string Translation { get; set; }

    }
}
