/*
 * Extends ListView with export, print preview and print actions over a pivot grid that the view's
 * XML loader provides under the name "List". A toolbar is provided under "ToolBar". Both controls
 * are looked up on first access and cached in fields. Export asks for a file name, picks the
 * format from its extension and then offers to open the result. HTML and PDF files open in a
 * workbench browser pane, and other files open through the shell. A toolbar click sets a date
 * grouping interval, named by the button's Tag, on every tagged pivot field. The protected virtual
 * event hooks are empty here, and derived reports may override them.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using Framework.Base.Gui;
using Framework.Kernel;
using DevExpress.Localization;
using DevExpress.XtraPrinting;
using System.Globalization;

using DevExpress.XtraPivotGrid;

namespace Framework.Rails.Gui
{
    [Serializable()]
    public class Report : ListView 
    {
        private PivotGridControl _pivotGrid = null;
        public PivotGridControl PivotGrid
        {
            get
            {
                // The lookup uses as, so if the "List" object is not a PivotGridControl the field
                // stays null and the lookup repeats on every access.
                if (_pivotGrid == null)
                {
                    _pivotGrid = this.xmlLoader.Get("List") as PivotGridControl;
                }
                return _pivotGrid;
            }
        }

        private ToolStrip _toolbar = null;
        private ToolStrip Toolbar
        {
            get
            {
                if (_toolbar == null)
                {
                    _toolbar = this.xmlLoader.Get<ToolStrip>("ToolBar");
                }
                return _toolbar;
            }
        }
        /// <summary>
        /// Empty default hooks for pivot grid events. Derived types override them to supply unbound
        /// data, double-click handling or display text.
        /// </summary>
        protected virtual void OnCustomUnboundFieldData(object sender, CustomFieldDataEventArgs e)
        {
        }

        protected virtual void OnCellDoubleClick(object sender,PivotCellEventArgs e)
        { // empty
        }

        protected virtual void OnFieldValueDisplayText(object sender, PivotFieldDisplayTextEventArgs e)
        {
        }

        private void OnFocusedCellChanged(object sender, EventArgs e)
        {
        }

        public override void Export()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel文件 (*.xls)|*.xls|网页文件 (*.html)|*.html|文本文件 (*.txt)|*.txt|PDF文件 (*.pdf)|*.pdf";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = dialog.FileName;
                // The dot is trimmed and the extension lower-cased with the invariant culture, so
                // "Sales.XLS" gives "xls". An extension matching no case, such as "csv", exports
                // nothing.
                string ext = Path.GetExtension(fileName).Trim(new char[] { '.' }).ToLower(CultureInfo.InvariantCulture);
                switch (ext)
                {
                    case "xls":
                        this.PivotGrid.ExportToXls(fileName);
                        break;
                    case "html":
                        this.PivotGrid.ExportToHtml(fileName, "utf-8", Path.GetFileNameWithoutExtension(fileName), false);
                        break;
                    case "txt":
                        this.PivotGrid.ExportToText(fileName);
                        break;
                    case "pdf":
                        this.PivotGrid.ExportToPdf(fileName);
                        break;
                    default:
                        break;
                }
                this.OpenFile(fileName);
            }
        }

        private void OpenFile(string fileName)
        {
            // The file opens only when the user confirms the resource-keyed question. Any
            // exception while opening is shown as an error message and not rethrown.
            if (MessageService.AskQuestion("${res:ExportService.OpenFile.MessageService.OpenFileMessage}") == true)
            {
                try
                {
                    // This test is case-sensitive on the full name, so "report.PDF" goes to the
                    // shell instead of the workbench pane.
                    if (fileName.EndsWith("html") || fileName.EndsWith("htm") || fileName.EndsWith("pdf"))
                    {
                        this.OpenfileInWorkbench(fileName);
                    }
                    else
                    {
                        // The "Open" verb lets the shell launch whatever application is registered
                        // for the file's extension.
                        new Process {
                            StartInfo = {
                            FileName = fileName,
                            Verb = "Open",
                            WindowStyle = ProcessWindowStyle.Normal
                            }}.Start();
                    }
                }
                catch (Exception ex)
                {
                    MessageService.ShowError(ex.Message);
                }
            }

        }

        private void OpenfileInWorkbench(string fileName)
        {
            WorkbenchSingleton.Workbench.ShowView(new Framework.Base.BrowserDisplayBinding.BrowserPane(new Uri(fileName)));
        }

        public override void Preview()
        {
            // The preview localizer is replaced on every call, before the preview window is shown.
            DevExpress.XtraPrinting.Localization.PreviewLocalizer.Active = (DevExpress.XtraPrinting.Localization.PreviewLocalizer)new DxperienceXtraPrintingLocalization();
            this.PivotGrid.ShowPrintPreview();
        }

        public override void Print()
        {
            this.PivotGrid.Print();
        }

        private void OnToolStripButton_Click(object sender, EventArgs e)
        {
            ToolStripItem button = sender as ToolStripItem;
            // A field without a Tag is left unchanged, and a button without a Tag changes no
            // field.
            foreach (PivotGridField field in this.PivotGrid.Fields)
            {
                if (field.Tag != null && button != null && button.Tag != null)
                {                   
                    switch (button.Tag.ToString())
                    {
                        case "Date":
                            field.GroupInterval = PivotGroupInterval.Date;
                            break;
                        case "DateDayOfWeek":
                            field.GroupInterval = PivotGroupInterval.DateDayOfWeek;
                            break;
                        case "DateMonth":
                            field.GroupInterval = PivotGroupInterval.DateMonth;
                            break;
                        case "DateQuarter":
                            field.GroupInterval = PivotGroupInterval.DateQuarter;
                            break; 
                        case "DateYear":
                            field.GroupInterval = PivotGroupInterval.DateYear;
                            break;     
                        // Any unrecognised Tag value falls back to grouping by month.
                        default:
                            field.GroupInterval = PivotGroupInterval.DateMonth;
                            break;
                    }               
                   
                    // Only quarter grouping gets a numeric format that wraps the value in a
                    // quarter label. Every other choice resets the format type to None and the
                    // format string to empty, which clears an earlier quarter format.
                    field.ValueFormat.FormatType = (button.Tag.ToString() == "DateQuarter" ? DevExpress.Utils.FormatType.Numeric : DevExpress.Utils.FormatType.None);
                    field.ValueFormat.FormatString = (button.Tag.ToString() == "DateQuarter" ? "第 {0} 季度" : "");
                }
            }
        }
       
       
    }
}
