/*
 * Reads and writes named settings for an option panel, stored as rows of a DataTable that the
 * owning ConfigOptions supplies. The table is fetched once and cached on first use. Rows are found
 * by primary key on the setting name. Each row holds its value in "val" and its display text in
 * "caption". Get converts the stored value to the requested type, and Set adds a missing row
 * before writing.
 */
using System;
using System.Data;

namespace Framework.Base.Gui
{
    public abstract class AbstractConfigPanel : AbstractOptionPanel
    {
        /// <summary>
        /// Null until the Configs getter first runs.
        /// </summary>
        DataTable configs;

        protected DataTable Configs
        {
            get
            {
                if (configs == null)
                {
                    // Owner must be a ConfigOptions, or the cast throws InvalidCastException;
                    // after this fetch, the cached table is used even if the owner's table is
                    // later replaced.
                    configs = ((ConfigOptions)Owner).Configs;
                }
                return configs;
            }
        }

        /// <summary>
        /// 获取配置项
        /// </summary>
        /// <typeparam name="T">配置项类型</typeparam>
        /// <param name="property">配置项名</param>
        /// <param name="defaultValue">配置项默认值</param>
        /// <returns>目标类型的配置项值</returns>
        protected T Get<T>(string property, T defaultValue)
        {
            // Rows.Find searches by the table's primary key, so it needs one to be defined on the
            // name column.
            DataRow dr = Configs.Rows.Find(property);
            if (dr != null)
            {
                // Converts the stored value; for example, a "val" of "5" read with T as int
                // returns 5.
                return (T)Convert.ChangeType(dr["val"], typeof(T));
            }
            return defaultValue;
        }

        /// <summary>
        /// 获取配置项标题
        /// </summary>
        /// <param name="property">配置项名</param>
        /// <returns>配置项标题</returns>
        protected string GetSettingsCaption(string property)
        {
            DataRow dr = Configs.Rows.Find(property);
            if (dr != null)
            {
                return dr["caption"].ToString();
            }
            return "";
        }

        /// <summary>
        /// 根据条件查找的配置行
        /// </summary>
        /// <param name="expression">查找条件</param>
        /// <returns>目标配置行数组</returns>
        protected DataRow[] GetSettingsRowsByFilter(string expression)
        {
            // The expression uses DataTable.Select filter syntax, for example "name LIKE 'ui%'".
            return Configs.Select(expression);
        }

        /// <summary>
        /// 获取字符串类型的配置项
        /// </summary>
        /// <param name="property">配置项名</param>
        /// <returns>目标值，如果不存在则返回<see cref="string.Empty"/></returns>
        protected string Get(string property)
        {
            return Get<string>(property, string.Empty);
        }

        /// <summary>
        /// 设置字符串类型的配置项
        /// </summary>
        /// <param name="property">配置项名</param>
        /// <param name="value">配置项值</param>
        protected void Set(string property, string value)
        {
            Set<string>(property, value);
        }

        /// <summary>
        /// 写入配置项
        /// </summary>
        /// <typeparam name="T">配置项类型</typeparam>
        /// <param name="property">配置名</param>
        /// <param name="value">配置值</param>
        protected void Set<T>(string property, T value)
        {
            DataRow dr = Configs.Rows.Find(property);
            if (dr == null)
            {
                // A new row gets only its name here; "val" is filled by the step below.
                dr = Configs.NewRow();
                dr["name"] = property;
                Configs.Rows.Add(dr);
            }
            // Compares string forms so an unchanged value leaves the row unmodified.
            if (dr["val"].ToString() != value.ToString())
                dr["val"] = value;
        }
    }
}
