/*
 * The second wizard page, where the user picks which basic-data types to import and where each
 * source Excel file is. When the page is shown, one SQL batch builds a temporary table of 14
 * types, selects it under display aliases, drops it, and binds the result to the grid. That grid
 * is the only state: column 0 is the tick, 1 the type, 2 the file name, 3 the full path and 5 the
 * table name. Paths come either per row from a file dialog or from one folder choice for every
 * row. Validation blocks leaving the page until at least one row is ticked and every ticked row
 * has a path. The two public getters then return table names and paths of ticked rows in grid
 * order, so the lists pair up index by index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TSWizards;

using Ixmetor.BasicDataImport;
using Framework.Kernel;
using Framework.ActiveRecord;

namespace Ixmetor.BasicDataImport.Gui
{
    public partial class DataImportWizardStep2 : BaseStep
    {
        /// <summary>
        /// Only creates the controls; the grid stays empty until the ShowStep handler fills it.
        /// </summary>
        public DataImportWizardStep2()
        {
            InitializeComponent();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each run rebuilds the grid from a new dataset, replacing any ticks and paths set before.
        /// </summary>
        private void DataImportWizardStep2_ShowStep(object sender, ShowStepEventArgs e)
        {
            DataSet dsBasicDataItem = null;

            // NOCOUNT keeps the INSERTs from producing row-count messages, so the SELECT's rows
            // come back as Tables[0] used below.
            string strSQL = " SET NOCOUNT ON " + Environment.NewLine;
            // Drops a same-named temp table left in the session so the CREATE below does not fail.
            strSQL = strSQL + " IF OBJECT_ID('tempdb..#BasicDataItemSelList') IS NOT NULL " + Environment.NewLine;
            strSQL = strSQL + " DROP TABLE #BasicDataItemSelList " + Environment.NewLine;
            strSQL = strSQL + " CREATE TABLE #BasicDataItemSelList " + Environment.NewLine;
            strSQL = strSQL + " ( " + Environment.NewLine;
            strSQL = strSQL + " FIsSelect\t\tbit, " + Environment.NewLine;
            strSQL = strSQL + " FBasicDataType  nvarchar(255), " + Environment.NewLine;
            strSQL = strSQL + " FFileName\t\tnvarchar(500), " + Environment.NewLine;
            strSQL = strSQL + " FFilePath\t\tnvarchar(1000), " + Environment.NewLine;
            strSQL = strSQL + " FFileType\t\tnvarchar(100), " + Environment.NewLine;
            strSQL = strSQL + " FTableName\t\tnvarchar(100) " + Environment.NewLine;
            strSQL = strSQL + " ) " + Environment.NewLine;
            // Every row starts unticked (0) with an empty path and a file name equal to the type
            // name; FTableName is what GetSelBasicDataTableNameList returns for a ticked row.
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'币别','币别','','EXCEL','currency') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'计量单位','计量单位','','EXCEL','measureUnit') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'仓位','仓位','','EXCEL','stockPlace') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'部门','部门','','EXCEL','department') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'职员','职员','','EXCEL','employee') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'仓库','仓库','','EXCEL','stock') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'客户','客户','','EXCEL','organization') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'供应商','供应商','','EXCEL','supplier') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'物料','物料','','EXCEL','item') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'分支机构','分支机构','','EXCEL','sonCompany') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'银行账户','银行账户','','EXCEL','bankAccount') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'工作中心','工作中心','','EXCEL','workCenter') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'工种','工种','','EXCEL','jobType') " + Environment.NewLine;
            strSQL = strSQL + " INSERT INTO #BasicDataItemSelList(FIsSelect,FBasicDataType,FFileName,FFilePath,FFileType,FTableName) " + Environment.NewLine;
            strSQL = strSQL + " VALUES(0,'设备','设备','','EXCEL','ICDeviceAccount') " + Environment.NewLine;

            // The order of these columns fixes the indexes 0–5 used by every handler below; the
            // aliases become the grid headers.
            strSQL = strSQL + " SELECT FIsSelect as 选择,FBasicDataType as 类别,FFileName as 文件名,FFilePath as 文件路径,FFileType as 文件类型,FTableName as 表名 FROM #BasicDataItemSelList " + Environment.NewLine;
            strSQL = strSQL + " DROP TABLE #BasicDataItemSelList " + Environment.NewLine;

            dsBasicDataItem = ActiveRecordset.ExecuteDataSet(strSQL);

            // On a null result the grid is left unchanged.
            if (dsBasicDataItem != null)
            {
                this.dgvBasicDataItemList.DataSource = dsBasicDataItem.Tables[0];
                // Only the tick column is editable; the path column is filled by code, through
                // CellClick or the folder button.
                this.dgvBasicDataItemList.Columns[0].ReadOnly = false;//可操作
                this.dgvBasicDataItemList.Columns[1].ReadOnly = true;
                this.dgvBasicDataItemList.Columns[2].ReadOnly = true;
                this.dgvBasicDataItemList.Columns[3].ReadOnly = true;
                this.dgvBasicDataItemList.Columns[4].ReadOnly = true;
                this.dgvBasicDataItemList.Columns[5].ReadOnly = true;
                this.dgvBasicDataItemList.Columns[3].Width = 300;
            }




        }//显示该步骤事件结束



        /// <summary>
        /// Reacts only to clicks on the path column (3); RowIndex &gt;= 0 skips the header row.
        /// </summary>
        private void dgvBasicDataItemList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)//选择文件路径
            {
                bool isDefName = this.chkBoxDefName.Checked;
                bool isselect = bool.Parse(this.dgvBasicDataItemList.Rows[e.RowIndex].Cells[0].Value.ToString());
                // The file dialog opens only in per-file mode (checkbox cleared) and only for a
                // ticked row.
                if (isDefName == false && isselect)
                {
                    string FileFullName = string.Empty;
                    
                    OpenFileDialog openfile = new OpenFileDialog();
                    openfile.InitialDirectory = Application.StartupPath;
                    openfile.Filter = "EXCEL文件|*.xls";//只能选择execl文件
                    openfile.RestoreDirectory = false;//不记录路径
                    if (openfile.ShowDialog() == DialogResult.OK)
                    {
                        FileFullName = openfile.FileName;
                    }//eif
                    // A cancelled dialog writes an empty string, which clears any earlier path;
                    // validation then reports that row.
                    this.dgvBasicDataItemList.Rows[e.RowIndex].Cells[3].Value = FileFullName;
                }
            }
        }//文件路径


        /// <summary>
        /// The checkbox starts checked, so the folder button starts enabled; clearing it disables
        /// the button and lets CellClick pick files row by row instead.
        /// </summary>
        private void chkBoxDefName_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBoxDefName.Checked)//是否统一存放且采用默认文件名
            {
                btnBrowsDir.Enabled = true;
            }//eif
            else
            {
                btnBrowsDir.Enabled = false;
            }//else end
        }//指定统一存放文件路径状态切换



        /// <summary>
        /// A chosen folder overwrites the path of every row, ticked or not, and sets the file name
        /// column to the type name. For example, folder C:\Data and type 币别 give C:\Data\币别.XLS.
        /// </summary>
        private void btnBrowsDir_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog=new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                txtBoxFilePath.Text = folderBrowserDialog.SelectedPath;
   
                for (int i = 0; i < dgvBasicDataItemList.Rows.Count; i++)
                {
                    this.dgvBasicDataItemList.Rows[i].Cells[3].Value = folderBrowserDialog.SelectedPath + "\\" + this.dgvBasicDataItemList.Rows[i].Cells[1].Value.ToString() + ".XLS";
                    this.dgvBasicDataItemList.Rows[i].Cells[2].Value = this.dgvBasicDataItemList.Rows[i].Cells[1].Value;
                }

            }



        }

        /// <summary>
        /// Writes 1 into the tick column of every row.
        /// </summary>
        private void btnAllSelect_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dgvBasicDataItemList.Rows.Count; i++)
            {
                this.dgvBasicDataItemList.Rows[i].Cells[0].Value = 1;
            }
        }

        /// <summary>
        /// Writes 0 into the tick column of every row.
        /// </summary>
        private void btnAllClear_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dgvBasicDataItemList.Rows.Count; i++)
            {
                this.dgvBasicDataItemList.Rows[i].Cells[0].Value = 0;
            }
        }


        /// <summary>
        /// Collects column 5 of each ticked row in grid order; the result is empty when nothing is
        /// ticked.
        /// </summary>
        public List<string> GetSelBasicDataTableNameList()
        {
            List<string> TableNameList = new List<string>();
            for (int i = 0; i < dgvBasicDataItemList.Rows.Count; i++)
            {
                bool isSelect = bool.Parse(this.dgvBasicDataItemList.Rows[i].Cells[0].Value.ToString());
                string TableName = this.dgvBasicDataItemList.Rows[i].Cells[5].Value.ToString();
                if (isSelect)
                {
                    TableNameList.Add(TableName);
                }
            }

            return TableNameList;
        }//获取选择的表名称


        /// <summary>
        /// Collects column 3 of ticked rows in the same order as GetSelBasicDataTableNameList, so
        /// entry i of each list belongs to the same row.
        /// </summary>
        public List<string> GetSelBasicDataFullFileName()
        {
            List<string> FileNameList = new List<string>();
            for (int i = 0; i < dgvBasicDataItemList.Rows.Count; i++)
            {
                bool isSelect = bool.Parse(this.dgvBasicDataItemList.Rows[i].Cells[0].Value.ToString());
                string FileFullName = this.dgvBasicDataItemList.Rows[i].Cells[3].Value.ToString();
                if (isSelect)
                {
                    FileNameList.Add(FileFullName);
                }

            }

            return FileNameList;
        }//获取文件名称

        /// <summary>
        /// Setting e.Cancel keeps the wizard on this page.
        /// </summary>
        private void DataImportWizardStep2_ValidateStep(object sender, CancelEventArgs e)
        {
            bool AllisPass = true;
            bool Nothing = true;
            System.Text.StringBuilder strMessage = new System.Text.StringBuilder();

            #region 必填信息校验

            // Checks all rows before warning, so one message lists every ticked row that has no
            // path.
            for (int i = 0; i < dgvBasicDataItemList.Rows.Count; i++)
            {
                bool isSelect = bool.Parse(this.dgvBasicDataItemList.Rows[i].Cells[0].Value.ToString());
                string FilePath = this.dgvBasicDataItemList.Rows[i].Cells[3].Value.ToString();
                if (isSelect && string.IsNullOrEmpty(FilePath))
                {
                    string strBasicDataName = this.dgvBasicDataItemList.Rows[i].Cells[1].Value.ToString();
                    strMessage.Append("所选的基础资料:" + strBasicDataName + " 没有指定导入的文件路径！" + Environment.NewLine);
                    AllisPass = false;
                }

            }//efor

            #endregion


            #region 至少选择一项资料
            // Nothing stays true only if no row is ticked.
            for (int i = 0; i < dgvBasicDataItemList.Rows.Count; i++)
            {
                bool isSelect = bool.Parse(this.dgvBasicDataItemList.Rows[i].Cells[0].Value.ToString());
                if (isSelect)
                {
                    Nothing = false;
                }

            }//efor



            #endregion

            // The two checks are independent: when both fail, both warnings are shown, and either
            // one alone cancels the step.
            if (!AllisPass)
            {
                MessageService.ShowWarning(strMessage.ToString());
                e.Cancel = true;
            }//必填信息

            if (Nothing)
            {
                MessageService.ShowWarning("没有选择任何要导入的基础资料，请检查！");
                e.Cancel = true;
            }//资料






        }//efun
    }
}
