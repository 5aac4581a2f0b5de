/*
 * Reads a legacy .xls workbook from disk with NPOI and turns one of its sheets into a DataTable of
 * strings. Call InitializeWorkbook first and check its result for null before passing it to
 * ConvertToDataTable. The first row sets the columns, named either from its cell texts or as
 * letters A, B, C. Each cell is stored as its ToString text, or as DBNull when the cell is
 * missing.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.IO;


namespace Framework.NPOIExcelLib
{
    public class NPOIExcelLib
    {
        /// <summary>
        ///  初始化工作簿
        /// </summary>
        public HSSFWorkbook InitializeWorkbook(string path)
        {
            try
            {
                // The stream is disposed on return, after the workbook has been built from it.
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    HSSFWorkbook workBook = new HSSFWorkbook(file);
                    return workBook;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a missing file or a non-.xls format, becomes a null
                // result instead of propagating.
                return null;
            }

        }
        /// <summary> 
        /// 数据转换为datatable 
        /// </summary> 
        /// <param name="workBook"></param> 
        /// <param name="sheetNo">工作表的序号从0开始</param> 
        /// <param name="bFirstRowsIsCaption">true第一行列名 false EXeclA,B,C列名</param> 
        /// <returns>转换好的datatable</returns> 
        public DataTable ConvertToDataTable(HSSFWorkbook workBook, int sheetNo, bool bFirstRowsIsCaption)
        {

            HSSFSheet sheetOne = (HSSFSheet)workBook.GetSheetAt(sheetNo);

            IEnumerator rows = sheetOne.GetRowEnumerator();

            DataTable dt = new DataTable();

            rows.MoveNext();
            if (bFirstRowsIsCaption)
            {
                HSSFRow row = (HSSFRow)rows.Current;
                // LastCellNum is one past the last cell index, so cells in A to C give 3 columns.
                // An empty caption makes DataTable assign a default ColumnN name.
                for (int j = 0; j < row.LastCellNum; j++)
                {
                    HSSFCell cell = (HSSFCell)row.GetCell(j);
                    string str = "";
                    if (cell != null)
                    {
                        str = cell.ToString();
                    }
                    dt.Columns.Add(str);
                }
            }
            else
            {
                int iColNum = ((HSSFRow)rows.Current).LastCellNum;
                for (int ii = 0; ii < iColNum; ii++)
                {
                    // 65 + ii maps index 0 to A and index 1 to B.
                    dt.Columns.Add(Convert.ToChar(65 + ii).ToString());
                }
                // Rewinding means the first row is read again as data, while in caption mode it
                // stays consumed.
                rows.Reset();
            }

            while (rows.MoveNext())
            {
                HSSFRow row = (HSSFRow)rows.Current;
                DataRow dr = dt.NewRow();

                // Each row writes up to its own LastCellNum, limited to the columns the first
                // row set.
                for (int i = 0; i < Math.Min((int)row.LastCellNum, dt.Columns.Count); i++)
                {
                    HSSFCell cell = (HSSFCell)row.GetCell(i);
                    if (cell == null)
                    {
                        // Cells past a short row's LastCellNum are never written, so they also
                        // keep the DataRow default of DBNull.
                        dr[i] = DBNull.Value;
                    }
                    else
                    {
                        dr[i] = cell.ToString();
                    }
                }
                dt.Rows.Add(dr);
            }

            return dt;
        }
    }
}
