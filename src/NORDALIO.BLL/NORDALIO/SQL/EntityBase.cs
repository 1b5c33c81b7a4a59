namespace NORDALIO.SQL
{
    /// <summary>
    /// 实体主键
    /// </summary>
    public interface IEntity<TKey>
    {
        TKey Id { get; set; }
    }
}

namespace NORDALIO.SQL.Sugar
{
    /// <summary>
    /// 实体基类
    /// </summary>
    public class EntityBase<TKey> : IEntity<TKey>
    {
        [SqlSugar.SugarColumn(IsPrimaryKey = true)]
        public virtual TKey Id { get; set; }
    }

    /// <summary>
    /// 整数主键的实体基类
    /// </summary>
    public class EntityBase : EntityBase<int>
    {
    }
}
