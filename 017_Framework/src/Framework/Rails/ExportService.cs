/*
 * Exports a DevExpress GridView or a C1FlexGrid to a file the user picks, then offers to open it.
 * Export gets a path from ShowSaveFileDialog and maps the file's extension to a DevExpress export
 * provider or a C1 file format. One of the two ExportTo overloads then writes the file, and
 * OpenFile runs last. Both overloads drive the shared static status-bar progress monitor. The
 * GridView path also uses the static row counter that Export_Progress advances, so exports must
 * not overlap.
 */
using System;
using System.Text;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraExport;
using DevExpress.XtraGrid.Export;
using Framework.Base.Gui;
using Framework.Kernel;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using C1.Win.C1FlexGrid;

namespace Framework.Rails
{
    /// <summary>
    /// 导出众多格式，都可以共享的服务方法
    /// </summary>
    public class ExportService
    {
        /// <summary>
        /// Captured once, when the type is first used; every export reports to this same monitor.
        /// </summary>
        private static IProgressMonitor progress = StatusBarService.ProgressMonitor;
        /// <summary>
        /// Row counter for the GridView export. ExportTo resets it at the start of each run, and
        /// Export_Progress increments it.
        /// </summary>
        private static int count = 0;

        /// <summary>
        /// Private, so the class is used only through its static methods.
        /// </summary>
        private ExportService()
        {

        }

        #region 用来导出的公开方法
        /// <summary>
        /// 用于将当前视图中的所有数据导出到指定的文件
        /// </summary>
        public static void Export(object view)
        {
            // An empty type matches the first filter entry, because every string contains the
            // empty string.
            Export("", view);
        }
        /// <summary>
        /// 用于将当前视图中的所有数据导出到指定的文件
        /// </summary>
        /// <param name="type">文件类型</param>
        /// <param name="view">需要导出的视图</param>
        public static void Export(string type, object view)
        {
            // Only GridView and C1FlexGrid are handled; any other object, including null, makes
            // this method do nothing.
            if (view as GridView != null)
            {
                string fileName = ShowSaveFileDialog(type);
                 
                IExportProvider provider = null;

                // An empty name means the dialog was cancelled, so nothing is written or opened.
                if (!string.IsNullOrEmpty(fileName))
                {
                    string Extension = Path.GetExtension(fileName);
                    // Dots are trimmed and the case is folded invariantly, so "Report.XLS" gives
                    // "xls".
                    string sExtension = Extension.Trim(new char[] { '.' }).ToLower(System.Globalization.CultureInfo.InvariantCulture);
                    switch (sExtension)
                    {
                        case ("xls"):
                            provider = new ExportXlsProvider(fileName);
                            break;
                        case ("html"):
                            provider = new ExportHtmlProvider(fileName);
                            break;
                        case ("txt"):
                            provider = new ExportTxtProvider(fileName);
                            break;
                        case("xml"):
                            provider = new ExportXmlProvider(fileName);
                            break;
                        // Any extension other than xls, html, txt or xml is written as HTML,
                        // whatever the file name says.
                        default:
                            provider = new ExportHtmlProvider(fileName);
                            break;
                    }
                    //使用提供程序导出视图
                    ExportTo(provider, (GridView)view);
                    // Runs after ExportTo has written the file and disposed the provider.
                    OpenFile(fileName);
                }
            }
            else
            {
                C1FlexGrid grid = view as C1FlexGrid;
                if (grid != null)
                {
                    string fileName = ShowSaveFileDialog(type);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        string Extension = Path.GetExtension(fileName);
                        string sExtension = Extension.Trim(new char[] { '.' }).ToLower(System.Globalization.CultureInfo.InvariantCulture);
                        switch (sExtension)
                        {
                            case ("xls"):
                                ExportTo(FileFormatEnum.Excel, fileName, grid);
                                break;
                            case ("txt"):
                                ExportTo(FileFormatEnum.TextTab, fileName, grid);
                                break;
                            // For a FlexGrid, unknown extensions fall back to Excel format, unlike
                            // the HTML fallback used for a GridView.
                            default:
                                ExportTo(FileFormatEnum.Excel, fileName, grid);
                                break;
                        }
                        OpenFile(fileName);
                    }
                }
            }
        }
        #endregion

        #region 相关方法
        /// <summary>
        /// 以指定打开方式打开指定后缀的文件(*.html,*.xls,*.txt等,window中已注册的扩展名)
        /// </summary>
        /// <param name="fileName">文件路径全名</param>
        private static void OpenFile(string fileName)
        {
            //是否打开
            if (MessageService.AskQuestion("${res:ExportService.OpenFile.MessageService.OpenFileMessage}"))
            {
                // A failure to launch the file, such as no program registered for its extension,
                // is shown as an error message instead of escaping.
                try
                {
                    Process myProcess = new Process();
                    // The document path, not a program, is the start target; the Open verb lets
                    // the shell pick the program registered for the extension.
                    myProcess.StartInfo.FileName = fileName;
                    //打开的方式
                    myProcess.StartInfo.Verb = "Open";
                    //打开后的窗口状态
                    myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    myProcess.Start();
                }
                catch (Exception ex)
                {
                    MessageService.ShowError(ex.Message);
                }
            }
        }

        /// <summary>
        /// 显示文件保存窗口，保存为指定类型的文件
        /// </summary>
        /// <param name="type">文件类型(如:html,xlsx,txt等)</param>
        /// <returns>返回新保存的文件路径全名</returns>
        private static string ShowSaveFileDialog(string type)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // Filter entries are built from the children of the add-in tree node
                // /Framework/ExportFilter, in the order those children produce them.
                string[] filter =
                    (string[])Framework.Kernel.AddInTree.
                    GetTreeNode("/Framework/ExportFilter").BuildChildItems(null).ToArray(typeof(string));
                int i = 0;
                // Stops at the first entry that contains the lowercased type, for example "xls"
                // inside an Excel entry.
                for (i = 0; i < filter.Length; i++)
                {
                    if (filter[i].Contains(type.ToLower(CultureInfo.InvariantCulture)))
                        break;
                }

                // FilterIndex is one-based, hence i + 1.
                dialog.FilterIndex = i + 1;
                dialog.Filter = string.Join("|", filter);
                dialog.CheckFileExists = false;
                dialog.AddExtension = true;
                dialog.Title = StringParser.Parse("${res:ProjectComponent.ContextMenu.AddExistingFiles}");
                if (dialog.ShowDialog() == DialogResult.OK) return dialog.FileName;
            }

            // Returned on cancel; callers test the result with IsNullOrEmpty.
            return string.Empty;
        }

        /// <summary>
        /// 分布的输出一个指定视图
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="view"></param>
        private static void ExportTo(IExportProvider provider, GridView view)
        {
            // The wait cursor lives exactly as long as the export inside this block.
            using (WaitCursor wait = new WaitCursor())
            {
                count = 0;
                // The link binds the view to the provider; with ExpandAll off, groups are exported
                // as they are currently shown, not expanded.
                BaseExportLink link = view.CreateExportLink(provider);
                (link as GridViewExportLink).ExpandAll = false;
                // The task total is the view's row count, against which Export_Progress reports
                // its counter.
                progress.BeginTask(string.Empty, link.View.RowCount);
                link.Progress += new ProgressEventHandler(Export_Progress);
                link.ExportTo(true);
                // Disposed here, before OpenFile runs, since no other reference to the provider is
                // kept.
                provider.Dispose();
                // Removing with a new delegate works because delegates to the same static method
                // compare equal.
                link.Progress -= new ProgressEventHandler(Export_Progress);
                progress.EndTask();
            }
        }

        private static void ExportTo(FileFormatEnum format, string fileName, C1FlexGrid view)
        {
            using(WaitCursor wait = new WaitCursor())
            {
                // Progress starts and ends around SaveGrid with no steps in between, so it only
                // marks the task as busy.
                progress.BeginTask(string.Empty, view.Rows.Count);
                // Excel output keeps merged ranges and fixed cells; the other format keeps only
                // fixed cells; both write UTF-8.
                if(format == FileFormatEnum.Excel)
                    view.SaveGrid(fileName, format,
	                    FileFlags.LoadMergedRanges | FileFlags.SaveMergedRanges | FileFlags.IncludeFixedCells,
                        Encoding.UTF8);
                    else
                view.SaveGrid(fileName, format, FileFlags.IncludeFixedCells,
                    Encoding.UTF8);

                progress.EndTask();
            }
        }

        /// <summary>
        /// Only link-phase events advance the counter; events from any other phase are ignored.
        /// </summary>
        private static void Export_Progress(object sender, ProgressEventArgs e)
        {
            if (e.Phase == ExportPhase.Link)
            {
                progress.Working(count++, string.Empty);
            }
        }

        #endregion
    }
}
