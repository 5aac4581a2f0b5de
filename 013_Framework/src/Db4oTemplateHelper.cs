/*
 * Reflection helpers that clear a query template or copy simple fields between two objects of the
 * same type. One resets every writable public property of an object to null or its default value.
 * The other copies public value-type and string fields from one object to another.
 */
using System.Reflection;

namespace Framework
{
    /// <summary>
    /// db4o Query
    /// </summary>
    public class Db4oTemplateHelper
    {
        /// <summary>
        /// 查询期望支持null
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="template"></param>
        /// <returns></returns>
        public static T CreateQueryTemplate<T>(T template)
        {
            // A null template is returned as it is, and no reflection runs.
            if (template != null)
            {
                // The properties come from the runtime type, so a derived class's public
                // properties are reset too.
                PropertyInfo[] properties = template.GetType().GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    // Read-only properties are skipped and keep their current values.
                    if (property != null && property.CanWrite)
                    {
                        // Reflection turns a null argument into the default for value types, so
                        // reference properties become null and an int property becomes 0.
                        property.SetValue(template, null, null);
                    }
                }
            }
            // The same instance is changed in place and returned, so the caller's object is
            // altered as well.
            return template;
        }


        /// <summary>
        /// 将源对象的值复制到目标对象
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="source">数据源</param>
        /// <param name="target">目标源</param>
        public static void CopyObject<T>(T source, T target)
        {
            // Nothing is copied if either object is null.
            if (source != null
                && target != null)
            {
                // Only public fields of the source's runtime type are listed; properties are not
                // copied.
                FieldInfo[] fields =
                    source.GetType().GetFields();

                foreach (FieldInfo field in fields)
                {
                    //int类型 or string类型
                    if (field.FieldType.IsValueType
                        || field.FieldType == typeof(string))
                    {
                        // Reference-type fields other than string are left as they are in the
                        // target.
                        field.SetValue(target, field.GetValue(source));
                    }
                }
            }
        }
    }
}
