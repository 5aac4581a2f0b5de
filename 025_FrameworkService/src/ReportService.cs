/*
 * Keeps report layouts as text files in a reports folder under the application base directory,
 * named name.type.repx. Listing strips the folder and the .repx extension, so callers get
 * name.type keys. Save, Open, Delete and ReName rebuild the full path from name and type. Open
 * falls back to a default layout when the requested file is absent.
 */
namespace Framework.Service{
    using System;
    using System.IO;
    using System.Text;
    using System.Web;

    [Serializable]
    public class ReportService : IReportService
    {
        private const string REPORT_FILE_EXT = "repx";
        private const string REPORT_PATH = "reports";
        private const string DEFAULT_REPORT_NAME = "__DefaultXtraReport.repx";

        private ILogger _logger;
        private string _path = string.Empty;

        public ReportService(ILoggerFactory log)
        {
            _logger = log.CreateLogger<ReportService>("Framework/Print");
            _path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, REPORT_PATH);
        }

        /// <summary>
        /// Returns file names, not paths, with a trailing .repx removed case-insensitively:
        /// reports/order.invoice.repx becomes order.invoice. Directory.GetFiles throws if the
        /// reports folder does not exist.
        /// </summary>
        private string[] GetFilesByPattern(string pattern)
        {
            string[] files = Directory.GetFiles(_path, pattern, SearchOption.TopDirectoryOnly);
            for (int i = 0; i < files.Length; i++)
            {
                string flag = Path.GetFileName(files[i]);
                string ext = string.Format(".{0}", REPORT_FILE_EXT);
                if (flag.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
                    flag = flag.Substring(0, flag.Length - ext.Length);
                files.SetValue(flag, i);
            }

            return files;
        }

        public string[] GetFiles(string type)
        { 
            // With type invoice the pattern is *.invoice.repx.
            return GetFilesByPattern(string.Format("*.{0}.{1}", type, REPORT_FILE_EXT));
        }

        public string[] GetFiles()
        {
            return GetFilesByPattern(string.Format("*.{0}", REPORT_FILE_EXT));
        }

        /// <summary>
        /// Write failures are logged and rethrown, unlike Open, Delete and ReName, which only log.
        /// </summary>
        public void Save(string name, string type, string report)
        {
            string file = Path.Combine(_path, string.Format("{0}.{1}.{2}", name, type, REPORT_FILE_EXT));
            try
            {
                File.WriteAllText(file, report, Encoding.UTF8);
            }
            catch
            {
                _logger.ErrorFormat("保存报表文件:{0}过程中发生错误.", file);
                throw;
            }
        }

        public string Open(string name, string type)
        {
            string file = Path.Combine(_path, string.Format("{0}.{1}.{2}", name, type, REPORT_FILE_EXT));
            // If the default file is also missing, the read fails, is logged, and Open returns an
            // empty string.
            if (!File.Exists(file)) {
                file = Path.Combine(_path, DEFAULT_REPORT_NAME);
            }

            string report = string.Empty;
            try
            {
                report = File.ReadAllText(file, Encoding.UTF8);       
            }
            catch
            {                
                _logger.ErrorFormat("打开报表文件:{0}过程中发生错误.", file);
            }

            return report;
        }

        public void Delete(string name, string type)
        {
            string file = Path.Combine(_path, string.Format("{0}.{1}.{2}", name, type, REPORT_FILE_EXT));
            try
            {
                // File.Delete does not throw for a missing file, so deleting an absent report
                // neither throws nor logs.
                File.Delete(file);
            }
            catch
            {
                _logger.ErrorFormat("删除报表文件:{0}过程中发生错误.", file);
            }
        }

        public void ReName(string from, string to, string type)
        {
            string fromName = Path.Combine(_path, string.Format("{0}.{1}.{2}", from, type, REPORT_FILE_EXT));
            string toName = Path.Combine(_path, string.Format("{0}.{1}.{2}", to, type, REPORT_FILE_EXT));
            try
            {
                // File.Move throws when the target name already exists; that failure is logged and
                // the source file keeps its name.
                File.Move(fromName, toName);
            }
            catch
            {
                _logger.ErrorFormat("重命名报表文件:{0}过程中发生错误.", fromName);
            }
        }
    }
}
