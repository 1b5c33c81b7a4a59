/*
 * Copies property values from any object onto a target by reflection, matching on property name
 * and exact property type. Both methods walk the source's properties and look each one up on the
 * target, optionally ignoring case. A property with no match is skipped, and an error on one
 * property is printed while the loop goes on. The first method leaves out class-typed properties
 * other than string. The second copies them as references and skips target properties that lack
 * either accessor.
 */
using System;
using System.Linq;
using System.Reflection;

namespace NORDALIO.General.Domain
{
    /// <summary>
    /// 对象属性复制
    /// </summary>
    public static class EasyMap
    {
        /// <summary>
        ///     将一个对象的属性值复制到另一对象中
        ///     （请注意！属性名必须相同才能复制，不然无法映射到它的属性）
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="from">需要复制的对象</param>
        /// <param name="case_Sensitive">属性区分大小写</param>
        public static void CopyFromOtherObjectWithOutClass<T>(this T obj, object from, bool case_Sensitive = true) where T : class
        {
            var type = from.GetType();
            // GetProperties with no flags lists public properties only, so non-public ones are
            // never read or written.
            var infos = obj.GetType().GetProperties();
            var infosfrom = type.GetProperties();
            foreach (var propertyInfo in infosfrom)
            {
                //class里面包含另一个类是不能被复制的 string应该要特殊处理
                var condition = propertyInfo.PropertyType.IsClass &&
                                propertyInfo.PropertyType != typeof(string) &&
                                propertyInfo.PropertyType != typeof(Enum) &&
                                propertyInfo.PropertyType != typeof(decimal);
                if (condition) continue;
                try
                {
                    PropertyInfo? to;
                    if (case_Sensitive)
                    {
                        if (!infos.Any(o => o.Name == propertyInfo.Name && o.PropertyType == propertyInfo.PropertyType))
                            continue;
                        // Single throws if two target properties match, which the catch below only
                        // prints.
                        to = infos.Single(o => o.Name == propertyInfo.Name && o.PropertyType == propertyInfo.PropertyType);
                    }
                    else
                    {
                        // Example: source UserName and target username of the same type match here
                        // but not in case-sensitive mode.
                        if (!infos.Any(o => o.Name.ToLower() == propertyInfo.Name.ToLower() && o.PropertyType == propertyInfo.PropertyType))
                            continue;
                        to = infos.Single(o => o.Name.ToLower() == propertyInfo.Name.ToLower() && o.PropertyType == propertyInfo.PropertyType);
                    }
                    if (to == null) continue;
                    // SetValue throws for a target property without a setter; the catch prints the
                    // message and the next property is still copied.
                    to.SetValue(obj, propertyInfo.GetValue(from));
                }
                catch (Exception e)
                {
                    // Printing is the only report of a failure; the method returns normally.
                    Console.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        ///     将一个对象的属性值复制到另一对象中
        ///     （请注意！属性名必须相同才能复制，不然无法映射到它的属性）
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="from">需要复制的对象</param>
        /// <param name="case_Sensitive">属性区分大小写</param>
        public static void CopyFromOtherObject<T>(this T obj, object from, bool case_Sensitive = true) where T: class
        {
            // A null from throws at GetType before any property is copied.
            var type = from.GetType();
            var infos = obj.GetType().GetProperties();
            var infosfrom = type.GetProperties();
            foreach (var propertyInfo in infosfrom)
            {
                try
                {
                    PropertyInfo? to;
                    if (case_Sensitive)
                    {
                        if (!infos.Any(o => o.Name == propertyInfo.Name && o.PropertyType == propertyInfo.PropertyType))
                            continue;
                        to = infos.Single(o => o.Name == propertyInfo.Name && o.PropertyType == propertyInfo.PropertyType);
                    }
                    else
                    {
                        if (!infos.Any(o => o.Name.ToLower() == propertyInfo.Name.ToLower() && o.PropertyType == propertyInfo.PropertyType))
                            continue;
                        to = infos.Single(o => o.Name.ToLower() == propertyInfo.Name.ToLower() && o.PropertyType == propertyInfo.PropertyType);
                    }
                    if(to == null)continue;
                    if (to.SetMethod == null || to.GetMethod == null)//没有可写属性的跳过
                        continue;
                    // Class-typed values are assigned by reference, so the target and the source
                    // share those instances.
                    to.SetValue(obj, propertyInfo.GetValue(from));
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }
    }
}
