/*
 * Declares change sync: Download takes a count and returns a DataSet, Upload sends one, and
 * Synchronized takes the ids that were handled.
 */
using System.Data;

namespace Framework
{
    /// <summary>
    /// 数据同步服务（sync 变更记录）。
    /// </summary>
    public interface ISyncService
    {
        void Synchronized(int[] ids);
        DataSet Download(int count);
        void Upload(DataSet dataSet);
    }
}
