namespace NormalModels
{
    public class Language
    {
        public int Id { get; set; }
        public string ShowName { get; set; }
    }
}
