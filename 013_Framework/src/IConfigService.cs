/*
 * Declares reading and writing system parameters by name; the generic Get takes a default of the
 * wanted type, and Load and Save pass the whole table as a DataSet.
 */
using System.Data;

namespace Framework
{
    /// <summary>
    /// 系统参数服务（config 表的 name、val）。
    /// </summary>
    public interface IConfigService
    {
        T Get<T>(string property, T defaultValue);
        string Get(string property);
        void Set<T>(string property, T value);
        void Set(string property, string val);
        DataSet Load();
        DataSet Save(DataSet ds);
    }
}
