/*
 * Exposes to COM a print manager that holds a DataSetAdapter and a template configuration path,
 * and opens the barcode print configuration dialog with them. The constructor gives the adapter a
 * DataSet with two tables, Master and Entry, each with a decimal BillID column. The dialog
 * therefore has a schema before any caller replaces BarCodeDataSetAdapter.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;

namespace Ixmetor.Hk.Print
{
    [ClassInterface(ClassInterfaceType.None), Guid("D13EB285-5BCF-4ea1-AC8B-E2634F5FA20D")]
    [ComVisible(true)]
	public class PrintManager : IPrintManager
	{
        private DataSetAdapter _dsAdapter;
        private string _configPath;
        public PrintManager()
        {
            _dsAdapter = new DataSetAdapter();
            DataSet ds = new DataSet();
            ds.Tables.Add("Master");
            ds.Tables["Master"].Columns.Add("BillID", typeof(decimal));
            
            ds.Tables.Add("Entry");
            ds.Tables["Entry"].Columns.Add("BillID", typeof(decimal));
            _dsAdapter.RealDataSet = ds;
        }
        /// <summary>
        /// 打开打印设置界面
        /// </summary>
        public void PrintSetting()
        {
            // The dialog gets the current template path, and after the modal dialog closes its
            // path is copied back whatever result it returned.
            BarCodePrintConfig cfg = new BarCodePrintConfig(this._dsAdapter.RealDataSet);
            cfg.TemplateFileConfigPath = TemplateFilePath;
            cfg.ShowDialog();
            TemplateFilePath = cfg.TemplateFileConfigPath;
        }

        public DataSetAdapter BarCodeDataSetAdapter
        {
            get
            {
                return _dsAdapter;
            }
            set
            {
                _dsAdapter = value;
            }
        }
        public string TemplateFilePath
        {
            get
            {
                return _configPath;
            }
            set
            {
                _configPath = value;
            }
        }
	}
}
