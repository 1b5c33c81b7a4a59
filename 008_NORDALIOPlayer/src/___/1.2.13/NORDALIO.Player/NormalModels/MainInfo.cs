namespace NormalModels
{
    public class MainInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Val { get; set; }
    }
}
