// Stands in for Dapper.Contrib.Extensions (Insert, DeleteAll, [Table], [Key]) on plain Dapper.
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

    [AttributeUsage(AttributeTargets.Property)]
    public class KeyAttribute : Attribute
    {
    }

    public static class SqlMapperExtensions
    {
        static string TableName(Type t) => t.GetCustomAttribute<TableAttribute>()?.Name ?? t.Name + "s";

        static PropertyInfo KeyOf(Type t)
        {
            var ps = t.GetProperties();
            return ps.FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>() != null)
                ?? ps.FirstOrDefault(p => string.Equals(p.Name, "id", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Inserts the entity (all properties but the key) and returns the new row id, which is also set on the key.</summary>
        public static long Insert<T>(this IDbConnection connection, T entityToInsert, IDbTransaction transaction = null, int? commandTimeout = null) where T : class
        {
            var type = typeof(T);
            var key = KeyOf(type);
            var cols = type.GetProperties().Where(p => p.CanRead && p.CanWrite && p != key).Select(p => p.Name).ToList();
            var sql = $"insert into {TableName(type)} ({string.Join(",", cols.Select(c => $"\"{c}\""))}) values ({string.Join(",", cols.Select(c => "@" + c))}); select last_insert_rowid();";
            var id = connection.ExecuteScalar<long>(sql, entityToInsert, transaction, commandTimeout);
            key?.SetValue(entityToInsert, Convert.ChangeType(id, Nullable.GetUnderlyingType(key.PropertyType) ?? key.PropertyType));
            return id;
        }

        /// <summary>Deletes every row of T's table; true when rows were deleted.</summary>
        public static bool DeleteAll<T>(this IDbConnection connection, IDbTransaction transaction = null, int? commandTimeout = null) where T : class
        {
            return connection.Execute($"delete from {TableName(typeof(T))}", null, transaction, commandTimeout) > 0;
        }
    }
}
