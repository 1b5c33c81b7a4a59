// Stands in for Dapper.Contrib.Extensions (Insert, DeleteAll, [Table]) on plain Dapper.
using System.Data;
using System.Reflection;

namespace Dapper.Contrib.Extensions
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string tableName) => Name = tableName;
        public string Name { get; set; }
    }

    public static class SqlMapperExtensions
    {
        static string TableName(Type t) => t.GetCustomAttribute<TableAttribute>()?.Name ?? t.Name + "s";

        static PropertyInfo KeyOf(Type t) => t.GetProperties().FirstOrDefault(p => string.Equals(p.Name, "id", StringComparison.OrdinalIgnoreCase));

        /// <summary>Inserts the entity (all properties but the key) and returns the new row id, which is also set on the key.</summary>
        public static long Insert<T>(this IDbConnection connection, T entityToInsert) where T : class
        {
            var type = typeof(T);
            var key = KeyOf(type);
            var cols = type.GetProperties().Where(p => p.CanRead && p.CanWrite && p != key).Select(p => p.Name).ToList();
            var sql = $"insert into {TableName(type)} ({string.Join(",", cols.Select(c => $"\"{c}\""))}) values ({string.Join(",", cols.Select(c => "@" + c))}); select last_insert_rowid();";
            var id = connection.ExecuteScalar<long>(sql, entityToInsert);
            key?.SetValue(entityToInsert, Convert.ChangeType(id, Nullable.GetUnderlyingType(key.PropertyType) ?? key.PropertyType));
            return id;
        }

        /// <summary>Deletes every row of T's table; true when rows were deleted.</summary>
        public static bool DeleteAll<T>(this IDbConnection connection) where T : class
        {
            return connection.Execute($"delete from {TableName(typeof(T))}") > 0;
        }
    }
}
