using System;

namespace Framework
{
    /// <summary>
    /// 对象数据库服务：按名称打开 db/&lt;name&gt;.yap。
    /// </summary>
    public interface IObjectDatabaseService
    {
        IObjectDatabase OpenDatabase(string name);
    }

    /// <summary>
    /// 对象数据库：保存对象本身；Load&lt;T&gt;(T template) 按样例查询，样例中为 null 或默认值的字段不参与比较。
    /// </summary>
    public interface IObjectDatabase
    {
        T[] Load<T>();
        T[] Load<T>(Predicate<T> match);
        T[] Load<T>(T template);
        void Save(object obj);
        void Delete(object obj);
    }
}
