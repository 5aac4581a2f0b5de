/*
 * Prints or previews a DataSet through a loaded template, one master bill after another, each with
 * its detail rows. LoadPrintSetting checks the data, binds it to the template's item list, reads
 * the total page count and builds a PrintDocument sized from the template. On each print run,
 * BeginPrint resets the cursor fields. Each PrintPage then pushes the page number, master index,
 * detail offset and detail rows into the item list, draws, and advances the cursors. _printDC is
 * passed to Draw and separates a real print from a preview.
 */
using System;
using System.Drawing.Printing;
using Ixmetor.Hk.Print.IO;
using System.Data;
using Ixmetor.Hk.Print.ShapeItem;
using Ixmetor.Hk.Print;


namespace Ixmetor.Hk.Print
{
    /// <summary>
    /// 按模板打印数据集。
    /// </summary>
    public class PrintDataSet
    {
        ObjectSerializer2 _template;
        DataSet _dataSource;
        string _printerName;

        public string PrinterName
        {
            get { return _printerName; }
            set { _printerName = value; }
        }

        public DataSet DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public ObjectSerializer2 Template
        {
            get { return _template; }
            set { _template = value; }
        }

        public void OpenTemplateFile(string filename)
        {
            _template = InOutPut.PreviewFile(filename); 
        }

        /// <summary>
        /// Cursors for one print run: pages is filled by LoadPrintSetting, and the other fields are
        /// reset in pd_BeforePrint before the first page, so the starting values written here do
        /// not reach a run.
        /// </summary>
        int pages = 0;
        int currentpage = 1;
        int masterRowIndex = 1;
        int detailRowIndex = 1;
        int lineCountPerPage = 1;//一页有多少行
        DataRow[] rows = null;
        bool _printDC = false;

        public PrintDataSet()
        {

        }
        public PrintDataSet(ObjectSerializer2 template)
        {
            _template = template;
        }


        public void Print()
        {
            _printDC = true;
            PrintDocument pd = LoadPrintSetting();
            // Set after LoadPrintSetting, so a PrinterName given here wins over the template's
            // PrinterConfig.PrintName assigned there.
            if (_printerName != null) pd.PrinterSettings.PrinterName = _printerName;
            pd.PrinterSettings.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            pd.Print();
        }

        public void PrintView()
        {
            _printDC = false;
            PrintDocument pd = LoadPrintSetting();
            System.Windows.Forms.PrintPreviewDialog ppd = new System.Windows.Forms.PrintPreviewDialog();
            ppd.Document = pd;
            // The preview's print action runs a real Print and then sets _printDC back to false,
            // so later redraws of the preview stay in preview mode.
            Framework.Print.PreviewPrint.Wire(ppd, delegate { Print(); _printDC = false; });
            ppd.ShowDialog();
        }

        PrintDocument LoadPrintSetting()
        {
            // Both checks throw before any document is built; after them the code reads master
            // rows from Tables[0] and detail rows from Tables[1].
            if (DataSource == null || DataSource.Tables.Count == 0)
                throw new Exception("没有指定数据源");
            if (DataSource.Tables["Master"].Rows.Count == 0)
                throw new Exception("主表记录必须至少有一条记录!");
            _template.ItemList.DataSource = _dataSource;
            // The page count comes from the item list once the data is bound, and it alone decides
            // when printing stops.
            pages = _template.ItemList.TotalPages;
            PrintDocument pd = new PrintDocument();
            // For landscape templates the sides are swapped, so the paper is given upright and the
            // Landscape flag turns it; a 200 by 100 landscape template gives paper 100 wide and
            // 200 high.
            PaperSize ps=new PaperSize("MyPage", _template.LandScape ? _template.Height : _template.Width, _template.LandScape ? _template.Width : _template.Height); 
            pd.DefaultPageSettings.PaperSize = ps;
            pd.DefaultPageSettings.Landscape = _template.LandScape;
            pd.PrinterSettings.PrinterName = _template.PrinterConfig.PrintName;
            pd.PrinterSettings.Copies = (short)_template.PrinterConfig.Copies;
            pd.DefaultPageSettings.PaperSize.RawKind = (int)PaperKind.Custom;
            pd.BeginPrint += new PrintEventHandler(pd_BeforePrint); 
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);

            return pd;
        }

        private void pd_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            currentpage = 1;
            masterRowIndex = 0;
            detailRowIndex = 0;
            DrawGrid dg = _template.ItemList.GetDrawGrid();
            if (dg != null)
            {
                // Number of detail rows the grid fits on one page; detailRowIndex moves forward by
                // this amount per page, and without a grid it is 0.
                lineCountPerPage = dg.DataLineCountOfOnePage;
            }
            else lineCountPerPage = 0;
            // Detail rows of the first master are picked by BillID, whose value is written
            // straight into the filter text, e.g. BillID 42 gives "BillID=42".
            rows = _dataSource.Tables[1].Select(string.Format("BillID={0}", _dataSource.Tables[0].Rows[masterRowIndex]["BillID"]));
            if (_template.ItemList.GetDrawGrid() != null)
                _template.ItemList.GetDrawGrid().ResetColumnSumData();
        }

        private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            _template.ItemList.UnSelectAll();
            e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Millimeter;
            e.Graphics.TranslateTransform(_template.PrinterConfig.XOFFSET_mm, _template.PrinterConfig.YOFFSET_mm);
            _template.ItemList.CurrentPage = currentpage;
            _template.ItemList.MasterRowIndex = masterRowIndex;
            _template.ItemList.DetailRowIndex = detailRowIndex;
            _template.ItemList.DetailRows = rows;
            _template.ItemList.Draw(e.Graphics, _printDC); 
            // With 10 lines per page and 25 detail rows, offsets 0, 10 and 20 print on three
            // pages; after the third page the offset is 30, which is ≥ 25, so the next page starts
            // the next master at offset 0 with its own rows and fresh column sums.
            detailRowIndex += lineCountPerPage;
            // Whether another page follows depends only on pages, not on how many rows are left.
            if (currentpage < pages)
            {
                currentpage = currentpage + 1;
                e.HasMorePages = true;
                if (detailRowIndex >= rows.Length)
                {
                    detailRowIndex = 0;
                    masterRowIndex = masterRowIndex + 1;
                    rows = _dataSource.Tables[1].Select(string.Format("BillID={0}", _dataSource.Tables[0].Rows[masterRowIndex]["BillID"]));
                    if (_template.ItemList.GetDrawGrid() != null)
                    {
                        _template.ItemList.GetDrawGrid().ResetColumnSumData();
                    }
                }
            }
            else
            {
                e.HasMorePages = false;
            }
            // Undoes the millimetre offset translation so it does not pile up on the next page.
            e.Graphics.ResetTransform();
        }
    }
}
