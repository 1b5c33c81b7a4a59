// Stands in for SqlSugar's SugarColumnAttribute (the SqlSugar ORM is not served here; the data access is Dapper).
// Only the properties the NormalModels set.
namespace SqlSugar
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumnAttribute : Attribute
    {
        public bool IsNullable { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsIgnore { get; set; }
    }
}
