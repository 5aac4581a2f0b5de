/*
 * Contract for a lookup source that queries by keyword into a DataTable, with filter, sort order,
 * cache size and a cursor to visit rows.
 */
using System.Data;

namespace Framework.Picklist
{
    public interface ILookupData 
    {
        int CacheSize { get; set; }
        DataTable DataSource { get; }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="keyword">查询条件</param>
        /// <returns>查询记录数</returns>
        int Query(string keyword);

        void Visit(int cursor);

        int Count { get; }

        string Where { get; set; }

        string Order { get; set; }
    }
}
