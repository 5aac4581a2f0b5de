/*
 * Declares the report layout files, each found by name and type: list them by type or all, save,
 * open, delete and rename.
 */
namespace Framework
{
    /// <summary>
    /// 报表格式文件服务（reports/&lt;name&gt;.&lt;type&gt;.repx）。
    /// </summary>
    public interface IReportService
    {
        string[] GetFiles(string type);
        string[] GetFiles();
        void Save(string name, string type, string report);
        string Open(string name, string type);
        void Delete(string name, string type);
        void ReName(string from, string to, string type);
    }
}
