/*
 * Reads and writes named parameters in the config table, and also loads or saves that whole table
 * as a DataSet. Get and Set each query a fresh recordset filtered by name, while Load and Save
 * share one cached recordset, so Save persists nothing until Load has run once. DataChanged is
 * raised after every Save call, whether or not anything was stored.
 */
using System;
using System.Data;
using Framework.ActiveRecord;

namespace Framework.Service
{
    /// <summary>
    /// 配置文件管理服务的实现 可以管理任何一种数据表的参数维护
    /// </summary>
    [Serializable]
    public class ConfigService : IConfigService
    {
        private readonly ILogger _logger;
        private readonly IRailsService _railsService;
        private readonly string _configTableName = "config";
        /// <summary>
        /// Created by the first Load and reused by later Load and Save calls.
        /// </summary>
        private ActiveRecordor _activeRecord = null;
        #region 构造函数

        public ConfigService(ILoggerFactory log, IRailsService railsService)
        {
            this._railsService = railsService;
            _logger = log.CreateLogger<ConfigService>("ConfigService");
        }
        #endregion

        #region IConfigService 成员

        /// <summary>
        /// 得到config表里的参数 指定default值
        /// </summary>
        /// <param name="property"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public T Get<T>(string property, T defaultValue)
        {
            var dataSet = new ActiveRecordset(_configTableName);
            // The name is quote-escaped before it goes into the filter text, and only the first
            // matching row is used.
            var table = dataSet.Find($"[name]='{EscapeFilterValue(property)}'").Tables[0];

            if (table != null && table.Rows.Count > 0)
            {
                var val = Convert.ChangeType(table.Rows[0]["val"], typeof(T));
                return (T)val;
            }

            // No matching row returns the default; a stored value that cannot convert to T throws
            // from Convert.ChangeType.
            return defaultValue;
        }

        public string Get(string property)
        {
            return Get(property, string.Empty);
        }

        public void Set<T>(string property, T value)
        {
            var dataSet = new ActiveRecordset(_configTableName);
            var table = dataSet.Find($"[name]='{EscapeFilterValue(property)}'").Tables[0];

            // Only an existing row is updated; an unknown name adds no row and is silently
            // ignored.
            if (table != null && table.Rows.Count > 0)
            {
                table.Rows[0]["Val"] = value;
                dataSet.Save();
            }

        }

        public void Set(string property, string val)
        {
            Set<string>(property, val);
        }

        /// <summary>
        /// IConfigService Member
        /// </summary>
        /// <returns></returns>
        public DataSet Load()
        {
            try
            {
                if (_activeRecord == null)
                {
                    _activeRecord = new ActiveRecordset(_configTableName);
                }
                _activeRecord.Find();
                return _activeRecord.DataSet;
            }
            catch (Exception err)
            {
                _logger.Error("加载系统参数发生错误。",err);
            }
            return null;
        }

        /// <summary>
        /// IConfigService Member
        /// </summary>
        /// <param name="ds"></param>
        public DataSet Save(DataSet ds)
        {
            DataSet returnData = null;
            try
            {
                if (_activeRecord != null)
                {
                    // A copy is stored so the caller's DataSet is not tied to the cached
                    // recordset.
                    _activeRecord.DataSet = ds.Copy();
                    returnData = _activeRecord.Save();
                }
            }
            catch (Exception err)
            {
                _logger.Error("保存系统参数发生错误。", err);
            }
            // Raised even when the save failed or Load has never been called, so handlers cannot
            // assume new data was stored.
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
            return returnData;
        }

        public event EventHandler DataChanged;

        #endregion

        private static string EscapeFilterValue(string value)
        {
            // Doubles single quotes for the filter's string literal, so a'b becomes a''b; null
            // passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }

}
