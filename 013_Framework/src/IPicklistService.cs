/*
 * Declares pick-list lookups by list name: Query filters by keyword text plus a where clause and
 * an optional order, and QueryByIds fetches the rows for the given ids.
 */
using System.Data;

namespace Framework
{
    /// <summary>
    /// 拾取列表：按代码/名称关键字查询 dataset。
    /// </summary>
    public interface IPicklistService
    {
        DataSet Query(string name, string keywords, string where, string order);
        DataSet Query(string name, string keyword, string where);
        DataTable QueryByIds(string name, int[] ids);
    }
}
