using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using TSWizards;
using NPOI.HSSF.UserModel;
using Framework.Kernel;
using Framework.ActiveRecord;
using Framework.NPOIExcelLib;

namespace Ixmetor.BasicDataImport.Gui
{
    /// <summary>
    /// 导入基础资料向导第3步
    /// </summary>
    public partial class DataImportWizardStep3 :BaseStep
    {
        #region 构造
        /// <summary>
        /// 导入基础资料向导第3步构造
        /// </summary>
        public DataImportWizardStep3()
        {
            // Builds the labels, both progress bars, the read-only multi-line result box and the
            // save button, and hooks the ShowStep event and the button's Click handler. Every
            // other method in this class writes to these controls, so none of them can run before
            // this call has completed.
            InitializeComponent();
        }
        #endregion

        #region Wizard显示方法
        /// <summary>
        /// Wizard显示方法。
        /// </summary>
        /// <param name="sender">sender。</param> 
        /// <param name="e">ShowStepEventArgs。</param> 
        private void DataImportWizardStep3_ShowStep(object sender, ShowStepEventArgs e)
        {
            // The step registered under the name DataImportWizardStep2 must exist and be of that
            // type. Otherwise the as-cast yields null, and the two calls below throw
            // NullReferenceException before any import starts.
            DataImportWizardStep2 pfDataImportWizardStep2 = Wizard.GetStep("DataImportWizardStep2") as DataImportWizardStep2;
            // These empty lists are only placeholders. Both are replaced by the lists that step 2
            // returns a few lines below.
            List<string> lstTableNames = new List<string>();
            List<string> lstFiles = new List<string>();
            // Set only when a workbook cannot be opened. It chooses the failure text for
            // lblProcessingInfo and decides whether PreviousStep is left pointing back to step 2.
            bool bSetPreviousStep = false;

            // Both lists come from the user's choices in step 2 and are read below with the same
            // index j. Entry j of the file list must therefore hold the workbook for entry j of
            // the table-name list. A file list shorter than the name list makes lstFiles[j] throw
            // ArgumentOutOfRangeException.
            lstTableNames = pfDataImportWizardStep2.GetSelBasicDataTableNameList();
            lstFiles = pfDataImportWizardStep2.GetSelBasicDataFullFileName();

            // progressBar2 counts whole tables rather than rows. Three selected tables give
            // Maximum 3. The bar advances only after a workbook has been read and passed to the
            // importer, so a run that stops on an unreadable file leaves it short of Maximum.
            progressBar2.Minimum = 0;
            progressBar2.Maximum = lstTableNames.Count;
            progressBar2.Value = 0;

            // With no table names or no files, the whole block is skipped. The labels keep their
            // designer text, PreviousStep is left as it was, and the result box stays empty.
            if ((lstTableNames.Count > 0) && (lstFiles.Count > 0))
            {
                // Tables are imported in the order step 2 lists them. Importers that look up
                // earlier data by name (departments, users, suppliers, currencies, units) only
                // find what was already in the database when their rows run, so that order
                // matters.
                for (int j = 0; j < lstTableNames.Count;j++ )
                {
                    string strBasicDataTableName = lstTableNames[j];
                    string strBasicDataFullFileName = lstFiles[j];

                    // A new reader is created for each file. A null workbook from
                    // InitializeWorkbook is treated as a read failure, and the warning text below
                    // suggests closing the file if another program has it open.
                    NPOIExcelLib pNPOIExcelLib = new NPOIExcelLib();
                    HSSFWorkbook book = pNPOIExcelLib.InitializeWorkbook(strBasicDataFullFileName);
                    if (book != null)
                    {
                        // Arguments 0 and true are passed unchanged to the library. The importers
                        // index columns by heading text such as 币别代码 or 所属类别, so the resulting
                        // DataTable must carry exactly those column names. A missing column makes
                        // every row of that table fail with the indexer's error message.
                        DataTable dtTableBaseData = pNPOIExcelLib.ConvertToDataTable(book, 0, true);

                        // ImportDataToAcctDB catches its own exceptions, so a table whose rows all
                        // failed still returns here. The table then counts as done on
                        // progressBar2, and the loop goes on to the next workbook.
                        ImportDataToAcctDB(dtTableBaseData, strBasicDataTableName);

                        progressBar2.Value += 1;
                    }
                    else
                    {
                        // An unreadable workbook ends the run at this table, and later tables are
                        // not attempted. Tables before it stay in the database, because every row
                        // was inserted as it was processed and nothing is rolled back.
                        MessageService.ShowWarning("读取EXCEL文件:" + strBasicDataFullFileName + " 失败！" + "如果该文件已经打开，请先将它关闭。");

                        // PreviousStep is written only when it is empty, so a value it already
                        // holds is kept as it is.
                        if (string.IsNullOrEmpty(PreviousStep))
                        {
                            PreviousStep = "DataImportWizardStep2";
                        }
                        bSetPreviousStep = true;
                        // Leaving the loop here skips the remaining workbooks entirely. It also
                        // skips their progressBar2 steps and adds nothing for them to the result
                        // box.
                        break;
                    }
                }

                // The success text only means that every selected workbook could be opened and
                // passed on. Rows rejected inside a table do not change it; they appear only in
                // the result box.
                if (!bSetPreviousStep)
                {
                    lblProcessingInfo.Text = "所选基础资料已全部导入完成！";
                    if (!string.IsNullOrEmpty(PreviousStep))
                    {
                        // Emptying PreviousStep after a full pass removes a step-2 pointer that an
                        // earlier failed showing of this step may have set.
                        PreviousStep = "";
                    }
                }
                else
                {
                    lblProcessingInfo.Text = "所选基础资料导入失败！";
                }
            }
        }
        #endregion

        #region ImportDataToAcctDB
        /// <summary>
        /// 将基础资料导到账套数据库中
        /// </summary>
        /// <param name="dataTable">基础资料数据</param>
        /// <param name="tableName">基础资料表名</param>
        private void ImportDataToAcctDB(DataTable dataTable, string tableName)
        {
            // Collects the report for this single table. It is appended to txtBoxMResultInfo once,
            // after the switch, so a table adds one block of text.
            string strMsg = "";

            try
            {
                // The counters and the message start fresh for each table. The importer chosen
                // below fills them through its ref parameters.
                int iSucceedNums = 0;
                int iFailedNums = 0;
                string strReturnMsg = "";

                // The table name from step 2 is trimmed and lower-cased before matching, so "
                // Currency" and "CURRENCY" both reach the currency case. A name that matches no
                // case runs no importer, and only a blank line is added to the result box for it.
                switch (tableName.Trim().ToLower())
                {
                    case "currency":
                        // Everything runs on the UI thread. DoEvents before and after setting the
                        // label lets the window repaint and process input, so the new caption
                        // shows before the long row loop starts rather than after it ends.
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【币别】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // The counts come back through ref. In every importer each row ends in
                        // exactly one success or one failure, so 成功行数 plus 失败行数 always equals
                        // dataTable.Rows.Count.
                        ImportCurrencyData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【币别】资料" + Environment.NewLine;
                        // Report layout worked through: 10 rows with 7 inserted and 3 rejected
                        // give the line 总行数:10 成功行数:7 失败行数: 3. The next line holds the collected
                        // per-row messages, one line for each rejected row.
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "measureunit":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【计量单位】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // Measure units are filed under itemGroup class 7. The item importer later
                        // resolves 计量单位组 and 基本单位 against those same rows.
                        ImportMeasureUnitData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【计量单位】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "stockplace":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【仓位】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // Stock places imported here can later be found by name through the item
                        // importer's 默认仓位 column.
                        ImportStockPlaceData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【仓位】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "department":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【部门】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // Departments imported here are later found by department name in the
                        // employee, stock-independent item, branch, work-center and device
                        // importers.
                        ImportDepartmentData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【部门】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "employee":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【职员】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // The employee importer writes [user] rows first and employee rows second.
                        // The totals on the next lines describe the second pass only, which
                        // handles every row once.
                        ImportEmployeeData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【职员】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "stock":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【仓库】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // The stock importer matches each 管理员 name against the user table, so a
                        // manager must already exist as a user when this table runs.
                        ImportStockData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【仓库】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "organization":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【客户】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // Customers go into the organization table. The currency named in 结算币种 is
                        // matched against currency names already in the database.
                        ImportOrganizationData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【客户】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "supplier":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【供应商】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // Suppliers imported here can be found by name later through the item
                        // importer's 来源供应商 column and the device importer's 供应商 column.
                        ImportSupplierData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【供应商】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "item":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【物料】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // The item importer runs the most lookups per row: unit group, units,
                        // stock, stock place, department, supplier and buyer. The records they
                        // resolve must already exist for their ids to be non-zero.
                        ImportItemData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【物料】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "soncompany":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【分支机构】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // Branch rows go into sonCompany, with region, asset relation and superior
                        // department resolved to ids.
                        ImportSonCompanyData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【分支机构】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "bankaccount":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【银行账户】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // Bank accounts take only text fields besides the category, so their rows
                        // do not depend on other tables.
                        ImportBankAccountData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【银行账户】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "workcenter":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【工作中心】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // The work-center department is resolved by department name, so
                        // departments imported earlier in the run can be matched.
                        ImportWorkCenterData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【工作中心】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "jobtype":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【工种】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // Job types carry a category, a parsed standard salary and a note.
                        ImportJobTypeData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【工种】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                    case "icdeviceaccount":
                        Application.DoEvents();
                        lblProcessingInfo.Text = "正在将【设备】资料导入到账套数据库中......";
                        Application.DoEvents();
                        // The table name icdeviceaccount leads to the device importer, which
                        // writes into the ICDeviceAccount table.
                        ImportDeviceData(dataTable, ref iSucceedNums, ref iFailedNums, ref strReturnMsg);
                        strMsg += "导入【设备】资料" + Environment.NewLine;
                        strMsg = strMsg +
                                  "总行数:" + dataTable.Rows.Count + " 成功行数:" + iSucceedNums + " 失败行数: " + iFailedNums +
                                  Environment.NewLine;
                        strMsg += strReturnMsg + Environment.NewLine;
                        break;
                }
                
                Application.DoEvents();
                // The text is appended rather than replaced. The result box therefore accumulates
                // one block per table across the whole run, and btnSaveAs saves exactly this
                // accumulated text.
                txtBoxMResultInfo.Text += (strMsg + Environment.NewLine);
            }
            catch (System.Exception ex)
            {
                // Reached only for failures outside the importers' per-row try blocks, such as a
                // null tableName at Trim or an error while setting up progressBar1. Nothing is
                // appended to the result box for the table in that case.
                MessageService.ShowError(ex.Message);
            }
        }
        #endregion

        #region 币别数据
        /// <summary>
        /// 对币别数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtCurrency">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportCurrencyData(DataTable dtCurrency, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            // Code and name of the row being processed. They are assigned first in each row and
            // read by the catch block, so an insert error is reported under that row's code and
            // name.
            string strCurrencyCode = "";
            string strCurrencyName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            // iGroupID, the two prefix strings and strGroupName together form a one-entry cache.
            // They keep the last category lookup and are reused while consecutive rows share the
            // same 所属类别 value.
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            DataSet ds = null;
            DataSet dsClass = null;

            // progressBar1 covers only the current table. Value goes back to 0 before Maximum is
            // set, so a smaller Maximum for this table never meets a larger leftover Value. Each
            // row then adds exactly one, ending at Maximum.
            int dtCurrencyNums = dtCurrency.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtCurrencyNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtCurrency.Rows)
            {
                try
                {
                    //检查必填数据
                    strCurrencyCode = row["币别代码"].ToString();
                    strCurrencyName = row["币别名称"].ToString();
                    // The code already exists check runs before the empty-field checks, so an
                    // empty code is first looked up as number = ''. Doubling single quotes keeps a
                    // code such as A'1 inside the SQL literal as A''1.
                    strSql = @" SELECT number AS FNumber FROM currency WHERE number = '" + strCurrencyCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    // A code that is already in the currency table rejects the row. The import
                    // only inserts rows and never updates existing ones.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strCurrencyCode + " 名称: " + strCurrencyName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        // A rejected row still advances the bar by one, so Value reaches Maximum
                        // at the end. The finally block runs on continue as well and sets
                        // lblRecordNums again with the same value.
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    // ToString turns a DBNull cell into "", which this test catches. A cell
                    // holding only spaces is not trimmed, so it passes and gets inserted.
                    if (string.IsNullOrEmpty(strCurrencyCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strCurrencyCode + " 名称: " + strCurrencyName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strCurrencyName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strCurrencyCode + " 名称: " + strCurrencyName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    // The category lookup runs only when this row's 所属类别 differs from the last row
                    // that reached the insert step. Rows in categories A, A, B query itemGroup
                    // twice, once for A and once for B. A first row with an empty category matches
                    // the initial "" and skips the query, leaving group id 0.
                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        // The prefixes are cleared before querying. A category that cannot be
                        // found then gets empty prefixes instead of keeping those of the previous
                        // category.
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // The query is limited to itemGroup rows with itemClass_id 2025 and
                        // matches the group's [name], not its number. If several groups share that
                        // name, the first returned row supplies the id and prefixes.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 2025 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                // When no category row matches, the id falls back to 0 and the
                                // full-number and full-name prefixes stay empty.
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["币别代码"].ToString().Replace("'", "''");
                    string strName = row["币别名称"].ToString().Replace("'", "''");
                    // The full number joins the group number and the code with a dot, and the full
                    // name joins the group full name and the name with an underscore. Group 01 /
                    // 外币 with code USD and name 美元 gives 01.USD and 外币_美元. Without a group the
                    // results are .USD and _美元.
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    // Every value is a quoted literal, including the numeric group id (for example
                    // '12'), so the server must convert these texts to the column types. The order
                    // must follow the column list: number, name, fullNumber, fullName,
                    // itemGroup_id, then 换算方式, 汇率, 小数位数 and 换算率 into Foperator, exchangeRate,
                    // scale and fixRate.
                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    strValues = strValues + iGroupID + "','" + row["换算方式"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["汇率"].ToString().Replace("'", "''") + "','" + row["小数位数"].ToString().Replace("'", "''") + "','" + row["换算率"].ToString().Replace("'", "''") + "',";
                    // Fixed tail of the VALUES list: [type] 'CU', deleted 0, a fresh UUID from
                    // newid(), and systemic 0.
                    strValues = strValues + "'CU',0,newid(),0";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO currency(number,[name],fullNumber,fullName,itemGroup_id,Foperator,exchangeRate,scale,fixRate, " + Environment.NewLine;
                    strSql = strSql + @"[type],deleted,UUID,systemic)" + Environment.NewLine;
                    strSql = strSql + @"VALUES(" + strValues + @")" + Environment.NewLine;

                    // The cache key moves to this row's category before the insert runs. A row
                    // whose insert then fails still leaves its category cached for the next row.
                    strGroupName = row["所属类别"].ToString();

                    // strSql is always a full INSERT at this point, so the statement always runs.
                    // The affected-row count in iExecute is not read, and the row counts as a
                    // success whenever the call returns without throwing.
                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    // Any exception in the row lands here, from a missing column or a failed
                    // int.Parse to a database error. The row counts as failed, ex.Message goes
                    // into the report below a line naming the code and name, and the loop moves
                    // on.
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strCurrencyCode + " 名称: " + strCurrencyName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    // Runs for every row, including rows that left through continue. It keeps
                    // lblRecordNums at processed/total, for example 37/120.
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }

        #endregion

        #region 计量单位数据
        /// <summary>
        /// 对计量单位数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtMeasureUnit">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportMeasureUnitData(DataTable dtMeasureUnit, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strMeasureUnitCode = "";
            string strMeasureUnitName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            DataSet ds = null;
            DataSet dsClass = null;

            int dtMeasureUnitNums = dtMeasureUnit.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtMeasureUnitNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtMeasureUnit.Rows)
            {
                try
                {
                    //检查必填数据
                    strMeasureUnitCode = row["单位代码"].ToString();
                    strMeasureUnitName = row["单位名称"].ToString();
                    // A duplicate is judged by measureUnit.number only. A unit whose name already
                    // exists under another code is still inserted.
                    strSql = @" SELECT number AS FNumber FROM measureUnit WHERE number = '" + strMeasureUnitCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strMeasureUnitCode + " 名称: " + strMeasureUnitName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    // Same order as every importer here: the duplicate check comes first, then an
                    // empty code, then an empty name. Only the first rule that fails is reported
                    // for a row.
                    if (string.IsNullOrEmpty(strMeasureUnitCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strMeasureUnitCode + " 名称: " + strMeasureUnitName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strMeasureUnitName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strMeasureUnitCode + " 名称: " + strMeasureUnitName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    // Unit rows use 所属类别 as their unit group. That group later decides which units
                    // the item importer can match for a given 计量单位组.
                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Unit groups are the itemGroup rows with itemClass_id 7. The item
                        // importer resolves 计量单位组 against the same class and scopes its unit
                        // lookups by the group id found, so units inserted here are reachable from
                        // items.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 7 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["单位代码"].ToString().Replace("'","''");
                    string strName = row["单位名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    // Column mapping for the extra fields: 换算系数 goes to coefficient, 换算方式 to
                    // conversation, and 基本单位 to standard. Each is the raw cell text inside quotes,
                    // so conversion of a value like 1000 is left to the server.
                    strValues = strValues + iGroupID + "','" + row["换算系数"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["换算方式"].ToString().Replace("'", "''") + "','" + row["基本单位"].ToString().Replace("'", "''") + "', ";
                    // Fixed tail: [type] 'UN', deleted 0, newid() for UUID, and systemic 0.
                    strValues = strValues + "'UN',0,newid(),0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO measureUnit(number,[name],fullNumber,fullName,itemGroup_id,coefficient,conversation,standard, " + Environment.NewLine;
                    strSql = strSql + " [type],deleted,UUID,systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES("  + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    // Besides database errors, a missing column such as 换算系数 or 基本单位 lands here.
                    // Because the indexer throws for every row, such a workbook fails row by row
                    // rather than as a whole.
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strMeasureUnitCode + " 名称: " + strMeasureUnitName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }

        #endregion

        #region 仓位数据
        /// <summary>
        /// 对仓位数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtStockPlace">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportStockPlaceData(DataTable dtStockPlace, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strStockPlaceCode = "";
            string strStockPlaceName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            DataSet ds = null;
            DataSet dsClass = null;

            int dtStockPlaceNums = dtStockPlace.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtStockPlaceNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtStockPlace.Rows)
            {
                try
                {
                    //检查必填数据
                    strStockPlaceCode = row["仓位代码"].ToString();
                    strStockPlaceName = row["仓位名称"].ToString();
                    // A duplicate is judged by stockPlace.number alone. Stock places are not tied
                    // to a stock by this importer.
                    strSql = @" SELECT number AS FNumber FROM stockPlace WHERE number = '" + strStockPlaceCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strStockPlaceCode + " 名称: " + strStockPlaceName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    // A row whose code is empty but whose stockPlace lookup found nothing reaches
                    // this check and is reported as an empty code.
                    if (string.IsNullOrEmpty(strStockPlaceCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strStockPlaceCode + " 名称: " + strStockPlaceName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strStockPlaceName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strStockPlaceCode + " 名称: " + strStockPlaceName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Stock-place categories come from itemGroup rows with itemClass_id 11,
                        // matched by name.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 11 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["仓位代码"].ToString().Replace("'", "''");
                    string strName = row["仓位名称"].ToString().Replace("'", "''");
                    // Worked values: group number 02 with code A-01 gives the fullNumber 02.A-01,
                    // and an empty 所属类别 on the first row gives .A-01.
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    // The only free-text field, 备注, goes into description. No other column of the
                    // sheet is read for stock places.
                    strValues = strValues + iGroupID + "','" + row["备注"].ToString().Replace("'", "''") + "',";
                    // Fixed tail: [type] 'SP', deleted 0, newid() for UUID, and systemic 0.
                    strValues = strValues + "'SP',0,newid(),0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO stockPlace(number,[name],fullNumber,fullName,itemGroup_id,description, " + Environment.NewLine;
                    strSql = strSql + " [type],deleted,UUID,systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    // Failures here are mostly database errors or a missing 备注 or 所属类别 column,
                    // since no value in this importer is parsed.
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strStockPlaceCode + " 名称: " + strStockPlaceName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 部门数据
        /// <summary>
        /// 对部门数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtDept">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportDepartmentData(DataTable dtDept, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strDeptCode = "";
            string strDeptName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            // Starts at 1071. It is reassigned from 属性 on every row before it is used, so this
            // initial value never reaches an insert.
            int iDept_DProperty_ID = 1071;

            DataSet ds = null;
            DataSet dsClass = null;

            int dtDeptNums = dtDept.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtDeptNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtDept.Rows)
            {
                try
                {
                    //检查必填数据
                    strDeptCode = row["部门代码"].ToString();
                    strDeptName = row["部门名称"].ToString();
                    // A duplicate is judged by department.number. Later importers find departments
                    // by [name] instead, so two departments with the same name but different codes
                    // can both be inserted here, and those lookups then take whichever row comes
                    // first.
                    strSql = @" SELECT number AS FNumber FROM department WHERE number = '" + strDeptCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strDeptCode + " 名称: " + strDeptName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strDeptCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strDeptCode + " 名称: " + strDeptName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strDeptName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strDeptCode + " 名称: " + strDeptName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Department categories are the itemGroup rows with itemClass_id 2.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 2 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["部门代码"].ToString().Replace("'", "''");
                    string strName = row["部门名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);
                    // The comparison is exact and untrimmed. 车间 gives DProperty_id 1070, while
                    // anything else, including " 车间" or an empty cell, gives 1071.
                    if (row["属性"].ToString() == "车间")
                    {
                        iDept_DProperty_ID = 1070;
                    }
                    else
                    {
                        iDept_DProperty_ID = 1071;
                    }

                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    // The group id and the property id are quoted, for example '5','1070', like
                    // the other numbers in these inserts.
                    strValues = strValues + iGroupID + "','" + iDept_DProperty_ID + "','";
                    // 电话, 传真 and 备注 are copied as text into phone, fax and note.
                    strValues = strValues + row["电话"].ToString().Replace("'", "''") + "','" + row["传真"].ToString().Replace("'", "''") + "','" + row["备注"].ToString().Replace("'", "''") + "',";
                    // Fixed tail: [type] 'DP', calID 999, IsCreditMgr 0, deleted 0, newid() for
                    // UUID, and systemic 0.
                    strValues = strValues + "'DP',999,0,0,newid(),0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO department(number,[name],fullNumber,fullName,itemGroup_id,DProperty_id,phone,fax,note, " + Environment.NewLine;
                    strSql = strSql + " [type],calID,IsCreditMgr,deleted,UUID,systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    // The failure line names the row by the code and name read at the top of the
                    // try block.
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strDeptCode + " 名称: " + strDeptName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 职员数据
        /// <summary>
        /// 对职员数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtEmployee">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportEmployeeData(DataTable dtEmployee, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strEmpolyCode = "";
            string strEmployName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            string strDeptIDSql = "";
            string strPositionSql = "";
            string strUserSql = "";
            int iGroupID = 0;
            int iUser_id = 0;
            int iPosition_id = 0;
            int iDept_id = 0;
            // Defaults only. Both values are reassigned from 性别 and 婚姻状况 on every row of the
            // second pass before they are used.
            int iMarStatus = 1;
            int iGender = 1;
            string strGroupName = "";
            string strFGroup_Number = "";
            string strOldDept_Number = "";
            string strFDept_Number = "";
            string strOldPosition_Number = "";
            string strFPosition_Number = "";
            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            DataSet ds = null;
            DataSet dsClass = null;

            int dtEmployeeNums = dtEmployee.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtEmployeeNums;

            // The first pass creates one [user] row (number, name, fullNumber, fullName) for each
            // spreadsheet row whose code is not yet a user. It counts nothing, moves no progress
            // bar and reports nothing; rows it skips or that throw are reported by the second
            // pass.
            foreach (DataRow row in dtEmployee.Rows)
            {
                try
                {
                    //检查必填数据
                    strEmpolyCode = row["职员代码"].ToString();
                    strEmployName = row["职员姓名"].ToString();
                    // A user that already has this code is left untouched. The second pass reuses
                    // it and then decides whether an employee already points at it.
                    strSql = @" SELECT number AS FNumber FROM [user] WHERE number = '" + strEmpolyCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // An existing user, an empty code and an empty name are all skipped
                        // silently here. The second pass turns each of these cases into a counted
                        // result.
                        continue;
                    }
                    if (string.IsNullOrEmpty(strEmpolyCode))
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(strEmployName))
                    {
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // This query reads only number and fullName for the prefixes. The group id
                        // for the employee row is looked up separately in the second pass.
                        strFGroupIDSql = @" SELECT isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 3 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["职员代码"].ToString().Replace("'", "''");
                    string strName = row["职员姓名"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    // Same pattern as the other importers: group 03 / 生产部人员 with code E001 and
                    // name 王五 gives 03.E001 and 生产部人员_王五 on the user row. The employee row later
                    // copies these values.
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    strValues  = "";
                    strValues = strValues + "INSERT INTO [user](number,[name],fullNumber,fullName) " + Environment.NewLine;
                    // Only these four columns are written to [user]. Any other column of the user
                    // table takes its database default.
                    strValues = strValues + "VALUES('" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "')";
                    

                    //插入数据库中
                    strSql = "";
                    strSql = strValues;

                    // Cache key for the first pass. It is updated before the insert runs, as in
                    // the other importers.
                    strGroupName = row["所属类别"].ToString();
                    
                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        // An exception from this insert falls into the empty catch below, and the
                        // loop carries on. The second pass then finds no user for this code and
                        // reports the row as a failed user write.
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }
                }
                catch (System.Exception ex)
                {
                }
            }

            // Both keys are reset so the second pass runs its own category query on its first row.
            // Without this, a first row whose category equals the last first-pass category would
            // skip the lookup, and iGroupID, which the first pass never sets, would stay 0.
            strFGroup_Number = "";
            strGroupName = "";
            
            // 遍历放在数据库中
            foreach (DataRow row in dtEmployee.Rows)
            {
                // From here on each row takes exactly one progress step and ends as exactly one
                // success or one failure.
                try
                {
                    //检查必填数据
                    strEmpolyCode = row["职员代码"].ToString();
                    strEmployName = row["职员姓名"].ToString();
                    // Finds the user that the first pass created, or one that already existed with
                    // this code. Its id decides both the duplicate test and the failure case
                    // below.
                    strSql = @" SELECT id AS FUserID, number AS FNumber FROM [user] WHERE number = '" + strEmpolyCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // An employee already linked to that user id makes the row a duplicate,
                        // even if the user itself existed before this import.
                        strSql = @"SELECT isnull(user_id,0) AS FUserID FROM employee WHERE user_id = '" + ds.Tables[0].Rows[0]["FUserID"].ToString() + @"'";
                        dsClass = ActiveRecordset.ExecuteDataSet(strSql);
                        if (dsClass.Tables[0].Rows.Count > 0)
                        {
                            iFailedNums++;
                            strReturnMsg = strReturnMsg + " 代码: " + strEmpolyCode + " 姓名: " + strEmployName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                            progressBar1.Value += 1;

                            Application.DoEvents();
                            lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                            Application.DoEvents();
                            continue;
                        }
                    }
                    else
                    {
                        // No user with this code: either the first-pass insert failed, or the code
                        // is empty and no user has an empty number. Either way the row is reported
                        // as not written to the user table.
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strEmpolyCode + " 姓名: " + strEmployName + " 错误: 未能正确写入用户表(user)！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    // Reached only after a user with this code was found. An empty code can
                    // therefore only arrive here if a [user] row with number '' exists.
                    if (string.IsNullOrEmpty(strEmpolyCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strEmpolyCode + " 姓名: " + strEmployName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strEmployName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strEmpolyCode + " 姓名: " + strEmployName + " 错误:  存在姓名为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();
                    // The category cache here keeps only iGroupID and the key strGroupName. No
                    // prefixes are needed, because the employee's number and names come from its
                    // [user] row.
                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroupIDSql = @" SELECT id AS FGroupID FROM itemGroup WHERE itemClass_id = 3 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }
                    strFDept_Number = row["所属部门"].ToString();
                    // The department id is cached on the previous inserted row's 所属部门 text and
                    // looked up by department.[name]. An unknown or empty name gives 0.
                    if (!string.Equals(strFDept_Number, strOldDept_Number))
                    {
                        strDeptIDSql = @" SELECT id AS FDeptID FROM department WHERE [name] = '" + row["所属部门"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strDeptIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iDept_id = int.Parse(dsClass.Tables[0].Rows[0]["FDeptID"].ToString());
                            }
                            else
                            {
                                iDept_id = 0;
                            }
                        }
                        else
                        {
                            iDept_id = 0;
                        }
                    }
                    strFPosition_Number = row["职务"].ToString();
                    if (!string.Equals(strFPosition_Number, strOldPosition_Number))
                    {
                        // Positions are subMessage rows with subMesType_id 29, matched on [name].
                        // isnull turns a null id into 0, which int.Parse then reads as 0.
                        strPositionSql = @" SELECT isnull(id,0) AS FPositionID FROM subMessage WHERE subMesType_id = 29 AND [name] = '" + row["职务"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strPositionSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iPosition_id = int.Parse(dsClass.Tables[0].Rows[0]["FPositionID"].ToString());
                            }
                            else
                            {
                                iPosition_id = 0;
                            }
                        }
                        else
                        {
                            iPosition_id = 0;
                        }
                    }
                    // The user id is read again by code on every row, without a cache. It becomes
                    // user_id in the VALUES list and the @user parameter of the insert.
                    strUserSql = @" SELECT isnull(id,0) AS FUserID FROM [user] WHERE [number] = '" + row["职员代码"].ToString().Replace("'", "''") + @"' ";
                    dsClass = ActiveRecordset.ExecuteDataSet(strUserSql);
                    if (dsClass != null)
                    {
                        if (dsClass.Tables[0].Rows.Count > 0)
                        {
                            iUser_id = int.Parse(dsClass.Tables[0].Rows[0]["FUserID"].ToString());
                        }
                        else
                        {
                            iUser_id = 0;
                        }
                    }
                    else
                    {
                        iUser_id = 0;
                    }

                    //数据转换 make up special data
                    if (row["性别"].ToString() == "男")
                    {
                        iGender = 1;
                    }
                    else
                    {
                        iGender = 0;
                    }
                    // Marital status mapping: 未婚 gives 0, 已婚 gives 1, 离异 gives 2, and any other
                    // text, including an empty cell, gives 3.
                    if (row["婚姻状况"].ToString() == "未婚")
                    {
                        iMarStatus = 0;
                    }
                    else if (row["婚姻状况"].ToString() == "已婚")
                    {
                        iMarStatus = 1;
                    }
                    else if (row["婚姻状况"].ToString() == "离异")
                    {
                        iMarStatus = 2;
                    }
                    else
                    {
                        iMarStatus = 3;
                    }

                    // The list starts with the unquoted user id, followed by the quoted alias
                    // (英文名), group, gender, marital status, position and department ids. The
                    // contact and personal fields follow in the same order as the second column
                    // line of the INSERT below.
                    strValues = iUser_id + ",'" + row["英文名"].ToString().Replace("'", "''") + "','" + iGroupID + "','" + iGender + "','" + iMarStatus + "','" + iPosition_id + "','" + iDept_id + "','";
                    strValues = strValues + row["电话1"].ToString().Replace("'", "''") + "','" + row["电话2"].ToString().Replace("'", "''") + "','" + row["身份证号"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["住址"].ToString().Replace("'", "''") + "','" + row["手机"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["MSN"].ToString().Replace("'", "''") + "','" + row["QQ"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["住宅电话"].ToString().Replace("'", "''") + "','" + row["电子邮件1"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["电子邮件2"].ToString().Replace("'", "''") + "','" + row["银行账户"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["开户银行"].ToString().Replace("'", "''") + "','" + row["籍贯"].ToString().Replace("'", "''") + "','";
                    // 生日 and 入职日期 are inserted as the text ToString gives for the cell, so a date
                    // cell arrives in the format of the current culture.
                    strValues = strValues + row["生日"].ToString().Replace("'", "''") + "','" + row["入职日期"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["备注"].ToString().Replace("'", "''") + "',";
                    // 'EM' fills [type] and 0 fills isDimission. The last four columns, number,
                    // name, fullNumber and fullName, are supplied by the SELECT on [user].
                    strValues = strValues + "'EM',0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO employee(user_id,alias,itemGroup_id,gender,martstatus,position_id,department_id, " + Environment.NewLine;
                    strSql = strSql + " tel1,tel2,IDCard,address,mobile,msn,qq,homeTel,email1,email2,bankNumber,bank,nativePlace,birthday,join_on,note, " + Environment.NewLine;
                    strSql = strSql + " [type],isDimission,number,[name],fullNumber,fullName) " + Environment.NewLine;
                    // The employee row gets its user's code, name, full number and full name, which the 职员 list, card and picker read.
                    strSql = strSql + " SELECT " + strValues + ",number,[name],fullNumber,fullName FROM [user] WHERE id = @user" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();
                    // The department and position cache keys move on together with the category
                    // key, just before the insert runs.
                    strOldDept_Number = row["所属部门"].ToString();
                    strOldPosition_Number = row["职务"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        // Param pairs the name @user with iUser_id. The SELECT then reads that
                        // single [user] row and copies its identity columns next to the literal
                        // values.
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql, Framework.Rails.Gui.CalcProductCostForm.Param("@user", iUser_id));
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    // Errors from the lookups, int.Parse of an id, or the INSERT ... SELECT all
                    // land here and count as one failed row.
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strEmpolyCode + " 名称: " + strEmployName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 仓库数据
        /// <summary>
        /// 仓库数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtStock">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportStockData(DataTable dtStock, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strStockCode = "";
            string strStockName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            string strFUserIDSql = "";
            int iGroupID = 0;
            // The manager id is cached against the previous inserted row's 管理员 text. It stays 0
            // when no user has that name.
            int iUserID = 0;
            // 仓库类型值：普通仓500，待检仓501，赠品仓（虚仓）502，代管仓503，受托代销504，其他505
            int iStockTypeID = 500;
            // Default only. It is reassigned from 仓库属性 on every row before the insert.
            int iStockProperty_ID = 10;
            string strGroupName = "";
            string strFGroup_Number = "";
            string strFUser_Number = "";
            string strOldUser_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            DataSet ds = null;
            DataSet dsClass = null;

            int dtStockNums = dtStock.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtStockNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtStock.Rows)
            {
                try
                {
                    //检查必填数据
                    strStockCode = row["仓库代码"].ToString();
                    strStockName = row["仓库名称"].ToString();
                    // A duplicate is judged by stock.number. The item importer later finds stocks
                    // by [name] through 默认仓库.
                    strSql = @" SELECT number AS FNumber FROM stock WHERE number = '" + strStockCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strStockCode + " 名称: " + strStockName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strStockCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strStockCode + " 名称: " + strStockName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strStockName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strStockCode + " 名称: " + strStockName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Stock categories are the itemGroup rows with itemClass_id 5.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 5 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["仓库代码"].ToString().Replace("'", "''");
                    string strName = row["仓库名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    // The manager is matched by [user].[name] after trimming. People imported
                    // through the employee sheet become users in its first pass, so that sheet has
                    // to run before this one for its names to match.
                    strFUser_Number = row["管理员"].ToString().Trim();
                    if (!string.Equals(strFUser_Number, strOldUser_Number))
                    {
                        strFUserIDSql = @" SELECT id AS FManagerID FROM [user] WHERE [name] = '" + row["管理员"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFUserIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iUserID = int.Parse(dsClass.Tables[0].Rows[0]["FManagerID"].ToString());
                            }
                            else
                            {
                                iUserID = 0;
                            }
                        }
                        else
                        {
                            iUserID = 0;
                        }
                    }
                    // 良品 gives property 10, 不良 gives 12, and any other text, including an empty
                    // cell, gives 11.
                    if (row["仓库属性"].ToString().Trim() == "良品")
                    {
                        iStockProperty_ID = 10;
                    }
                    else if (row["仓库属性"].ToString().Trim() == "不良")
                    {
                        iStockProperty_ID = 12;
                    }
                    else
                    {
                        iStockProperty_ID = 11;
                    }
                    // The stock type cell is trimmed before the switch. Any text not listed,
                    // including an empty cell, falls to the default 500.
                    switch (row["仓库类型"].ToString().Trim())
                    {
                        case "普通仓":
                            iStockTypeID = 500;
                            break;
                        case "待检仓":
                            iStockTypeID = 501;
                            break;
                        case "赠品仓（虚仓）":
                            iStockTypeID = 502;
                            break;
                        case "代管仓":
                            iStockTypeID = 503;
                            break;
                        case "受托代销":
                            iStockTypeID = 504;
                            break;
                        case "其他":
                            iStockTypeID = 505;
                            break;
                        default:
                            iStockTypeID = 500;
                            break;
                    }
                    // Quoted values in column order: code, name, full number, full name, group,
                    // 助记码, manager id, 仓库电话, 仓库地址, property id and type id.
                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    strValues = strValues + iGroupID + "','" + row["助记码"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + iUserID + "','" + row["仓库电话"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["仓库地址"].ToString().Replace("'", "''") + "','" + iStockProperty_ID + "','" + iStockTypeID + "',";
                    // Fixed tail: [type] 'ST', deleted 0, isStockMgr 0. Unlike most importers
                    // here, no UUID column is written for stocks.
                    strValues = strValues + "'ST',0,0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO stock(number,[name],fullNumber,fullName,itemGroup_id,helperCode,manager_id,phone,address,property_id,type_id, " + Environment.NewLine;
                    strSql = strSql + " [type],deleted,isStockMgr) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();
                    // The stored key is the untrimmed cell, while the comparison uses the trimmed
                    // text. A name with surrounding spaces therefore repeats the user query on the
                    // next row, which yields the same id.
                    strOldUser_Number = row["管理员"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strStockCode + " 名称: " + strStockName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 客户数据
        /// <summary>
        /// 客户数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtOrganization">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportOrganizationData(DataTable dtOrganization, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strOrganizationCode = "";
            string strOrganizationName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            // The credit limit is 0 for an empty cell. Otherwise decimal.Parse must succeed on the
            // trimmed text, or the row fails.
            decimal oCreditLimit = 0;
            string strStatusSql = "";
            int iStatus_id = 0;
            string strRegionSql = "";
            int iRegion_id = 0;
            string strSaleStyleSql = "";
            int iSaleStyle_id = 0;
            string strSettleSql = "";
            int iSettle_id = 0;
            string strCurrencySql = "";
            int iCurrency_id = 0;

            // Each lookup below has its own current/previous pair. The status, region, currency,
            // settlement and sales-method queries run only when that column changes from the
            // previous inserted row.
            string strStatus = "";
            string strOldStatus = "";
            string strRegion = "";
            string strOldRegion = "";
            string strSaleStyle = "";
            string strOldSaleStyle = "";
            string strCurrency = "";
            string strOldCurrency = "";
            string strSettle = "";
            string strOldSettle = "";

            DataSet ds = null;
            DataSet dsClass = null;

            int dtOrganizationNums = dtOrganization.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtOrganizationNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtOrganization.Rows)
            {
                try
                {
                    //检查必填数据
                    strOrganizationCode = row["客户代码"].ToString();
                    strOrganizationName = row["客户名称"].ToString();
                    // A duplicate is judged by organization.number.
                    strSql = @" SELECT number AS FNumber FROM organization WHERE number = '" + strOrganizationCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strOrganizationCode + " 名称: " + strOrganizationName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strOrganizationCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strOrganizationCode + " 名称: " + strOrganizationName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strOrganizationName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strOrganizationCode + " 名称: " + strOrganizationName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    // An unparseable amount such as 1万 throws here, before any lookup runs. The
                    // row fails with the parser's message, and no cache key moves.
                    if (string.IsNullOrEmpty(row["信用额度"].ToString()))
                    {
                        oCreditLimit = 0;
                    }
                    else
                    {
                        oCreditLimit = decimal.Parse(row["信用额度"].ToString().Trim());
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Customer categories are the itemGroup rows with itemClass_id 1.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 1 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["客户代码"].ToString().Replace("'", "''");
                    string strName = row["客户名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    strStatus = row["状态"].ToString().Trim();
                    if (!string.Equals(strStatus, strOldStatus))
                    {
                        // Customer status values are subMessage rows of type 310, the same type
                        // the supplier importer uses.
                        strStatusSql = @" SELECT id AS FStatusID FROM subMessage WHERE subMesType_id = 310 AND [name] = '" + row["状态"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strStatusSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iStatus_id = int.Parse(dsClass.Tables[0].Rows[0]["FStatusID"].ToString());
                            }
                            else
                            {
                                iStatus_id = 0;
                            }
                        }
                        else
                        {
                            iStatus_id = 0;
                        }
                    }
                    strRegion = row["区域"].ToString().Trim();
                    if (!string.Equals(strRegion, strOldRegion))
                    {
                        // Regions are subMessage rows of type 26, the same type the supplier and
                        // branch importers use.
                        strRegionSql = @" SELECT id AS FRegionID FROM subMessage WHERE subMesType_id = 26 AND [name] = '" + row["区域"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strRegionSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iRegion_id = int.Parse(dsClass.Tables[0].Rows[0]["FRegionID"].ToString());
                            }
                            else
                            {
                                iRegion_id = 0;
                            }
                        }
                        else
                        {
                            iRegion_id = 0;
                        }
                    }
                    strCurrency = row["结算币种"].ToString().Trim();
                    if (!string.Equals(strCurrency, strOldCurrency))
                    {
                        // The settlement currency is matched by currency.[name], so the cell must
                        // hold a currency name as stored there, for example the name rather than
                        // the code. No match gives currency_id 0.
                        strCurrencySql = @" SELECT id AS FCurrencyID FROM currency WHERE [name] = '" + row["结算币种"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strCurrencySql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iCurrency_id = int.Parse(dsClass.Tables[0].Rows[0]["FCurrencyID"].ToString());
                            }
                            else
                            {
                                iCurrency_id = 0;
                            }
                        }
                        else
                        {
                            iCurrency_id = 0;
                        }
                    }
                    strSettle = row["结算方式"].ToString().Trim();
                    if (!string.Equals(strSettle, strOldSettle))
                    {
                        // The settlement method is looked up in the settle table by [name] and
                        // written to settle_id.
                        strSettleSql = @" SELECT id AS FSettleID FROM settle WHERE [name] = '" + row["结算方式"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strSettleSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iSettle_id = int.Parse(dsClass.Tables[0].Rows[0]["FSettleID"].ToString());
                            }
                            else
                            {
                                iSettle_id = 0;
                            }
                        }
                        else
                        {
                            iSettle_id = 0;
                        }
                    }
                    strSaleStyle = row["销售方式"].ToString().Trim();
                    if (!string.Equals(strSaleStyle, strOldSaleStyle))
                    {
                        // Sales methods are subMessage rows of type 101. The id found is written
                        // to sale_id.
                        strSaleStyleSql = @" SELECT id AS FSaleStyleID FROM subMessage WHERE subMesType_id = 101 AND [name] = '" + row["销售方式"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strSaleStyleSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iSaleStyle_id = int.Parse(dsClass.Tables[0].Rows[0]["FSaleStyleID"].ToString());
                            }
                            else
                            {
                                iSaleStyle_id = 0;
                            }
                        }
                        else
                        {
                            iSaleStyle_id = 0;
                        }
                    }

                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" +strFullName + "','";
                    strValues = strValues + iGroupID + "','" + row["地址"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["城市"].ToString().Replace("'", "''") + "','" + row["省份"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["国家"].ToString().Replace("'", "''") + "','" + row["邮编"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["电话"].ToString().Replace("'", "''") + "','" + row["传真"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["电子邮件地址"].ToString().Replace("'", "''") + "','" + row["公司主页"].ToString().Replace("'", "''") + "','";
                    // oCreditLimit becomes text through string concatenation and is quoted. A cell
                    // of 5000.00 parses to 5000.00 and is written as '5000.00'.
                    strValues = strValues + oCreditLimit + "','" + row["开户银行"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["银行账号"].ToString().Replace("'", "''") + "','" + row["客户简称"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + iStatus_id + "','" + iRegion_id + "','";
                    strValues = strValues + row["联系人"].ToString().Replace("'", "''") + "','" + iCurrency_id + "','";
                    strValues = strValues + iSettle_id + "','" + row["税务登记号"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["法人代表"].ToString().Replace("'", "''") + "','" + iSaleStyle_id + "',";
                    // The literal 'CU' closes the list as [type]. Customer rows write no deleted,
                    // UUID or systemic columns.
                    strValues = strValues + "'CU'";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO organization(number,[name],fullNumber,fullName,itemGroup_id,address,city,province,country,postalCode,Phone,fax, " + Environment.NewLine;
                    strSql = strSql + " email,homePage,creditLimit,bank,account,shortName,status_id,region_id,contact, " + Environment.NewLine;
                    strSql = strSql + " currency_id,settle_id,taxNum,corperate,sale_id," + Environment.NewLine;
                    strSql = strSql + " [type]) " + Environment.NewLine;
                    strSql = strSql + "VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();
                    // All six cache keys advance together, just before the insert runs.
                    strOldStatus = row["状态"].ToString();
                    strOldRegion = row["区域"].ToString();
                    strOldCurrency = row["结算币种"].ToString();
                    strOldSaleStyle = row["销售方式"].ToString();
                    strOldSettle = row["结算方式"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strOrganizationCode + " 名称: " + strOrganizationName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 供应商数据
        /// <summary>
        /// 供应商数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtSupplier">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportSupplierData(DataTable dtSupplier, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strSupplierCode = "";
            string strSupplierName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            decimal oCreditLimit = 0;
            string strStatusSql = "";
            int iStatus_id = 0;
            string strRegionSql = "";
            int iRegion_id = 0;
            string strSettleSql = "";
            int iSettle_id = 0;
            string strCurrencySql = "";
            int iCurrency_id = 0;

            string strStatus = "";
            string strOldStatus = "";
            string strRegion = "";
            string strOldRegion = "";
            string strCurrency = "";
            string strOldCurrency = "";
            string strSettle = "";
            string strOldSettle = "";

            DataSet ds = null;
            DataSet dsClass = null;

            // Despite the variable's name, this holds the supplier table's row count and becomes
            // progressBar1.Maximum.
            int dtOrganizationNums = dtSupplier.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtOrganizationNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtSupplier.Rows)
            {
                try
                {
                    //检查必填数据
                    strSupplierCode = row["供应商代码"].ToString();
                    strSupplierName = row["供应商名称"].ToString();
                    // A duplicate is judged by supplier.number. The item and device importers
                    // later find suppliers by [name].
                    strSql = @" SELECT number AS FNumber FROM supplier WHERE number = '" + strSupplierCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strSupplierCode + " 名称: " + strSupplierName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strSupplierCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strSupplierCode + " 名称: " + strSupplierName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strSupplierName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strSupplierCode + " 名称: " + strSupplierName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Supplier categories are the itemGroup rows with itemClass_id 8.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 8 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["供应商代码"].ToString().Replace("'", "''");
                    string strName = row["供应商名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    strStatus = row["状态"].ToString().Trim();
                    if (!string.Equals(strStatus, strOldStatus))
                    {
                        strStatusSql = @" SELECT id AS FStatusID FROM subMessage WHERE subMesType_id = 310 AND [name] = '" + row["状态"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strStatusSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iStatus_id = int.Parse(dsClass.Tables[0].Rows[0]["FStatusID"].ToString());
                            }
                            else
                            {
                                iStatus_id = 0;
                            }
                        }
                        else
                        {
                            iStatus_id = 0;
                        }
                    }
                    strRegion = row["区域"].ToString().Trim();
                    if (!string.Equals(strRegion, strOldRegion))
                    {
                        strRegionSql = @" SELECT id AS FRegionID FROM subMessage WHERE subMesType_id = 26 AND [name] = '" + row["区域"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strRegionSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iRegion_id = int.Parse(dsClass.Tables[0].Rows[0]["FRegionID"].ToString());
                            }
                            else
                            {
                                iRegion_id = 0;
                            }
                        }
                        else
                        {
                            iRegion_id = 0;
                        }
                    }
                    strCurrency = row["结算币种"].ToString().Trim();
                    if (!string.Equals(strCurrency, strOldCurrency))
                    {
                        strCurrencySql = @" SELECT id AS FCurrencyID FROM currency WHERE [name] = '" + row["结算币种"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strCurrencySql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iCurrency_id = int.Parse(dsClass.Tables[0].Rows[0]["FCurrencyID"].ToString());
                            }
                            else
                            {
                                iCurrency_id = 0;
                            }
                        }
                        else
                        {
                            iCurrency_id = 0;
                        }
                    }
                    strSettle = row["结算方式"].ToString().Trim();
                    if (!string.Equals(strSettle, strOldSettle))
                    {
                        strSettleSql = @" SELECT id AS FSettleID FROM settle WHERE [name] = '" + row["结算方式"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strSettleSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iSettle_id = int.Parse(dsClass.Tables[0].Rows[0]["FSettleID"].ToString());
                            }
                            else
                            {
                                iSettle_id = 0;
                            }
                        }
                        else
                        {
                            iSettle_id = 0;
                        }
                    }
                    // Here the credit limit is parsed after all lookups. A bad amount still fails
                    // the row, and because the exception skips the key updates below, the next row
                    // repeats any lookup whose value differs from the older keys.
                    if (string.IsNullOrEmpty(row["信用额度"].ToString()))
                    {
                        oCreditLimit = 0;
                    }
                    else
                    {
                        oCreditLimit = decimal.Parse(row["信用额度"].ToString().Trim());
                    }

                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    strValues = strValues + iGroupID + "','" + row["地址"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["城市"].ToString().Replace("'", "''") + "','" + row["省份"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["国家"].ToString().Replace("'", "''") + "','" + row["邮编"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["电话"].ToString().Replace("'", "''") + "','" + row["传真"].ToString().Replace("'", "''") + "','";
                    // Suppliers carry 手机 into mobilePhone, a column the customer insert does not
                    // have.
                    strValues = strValues + row["手机"].ToString().Replace("'", "''") + "','" + row["电子邮件地址"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["公司主页"].ToString().Replace("'", "''") + "','" + oCreditLimit + "','";
                    strValues = strValues + row["开户银行"].ToString().Replace("'", "''") + "','" + row["银行账号"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["供应商简称"].ToString().Replace("'", "''") + "','" + iStatus_id + "','";
                    strValues = strValues + iRegion_id + "','" + row["联系人"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + iCurrency_id + "','" + iSettle_id + "','";
                    strValues = strValues + row["税务登记号"].ToString().Replace("'", "''") + "','" + row["法人代表"].ToString().Replace("'", "''") + "','";
                    // 增值税率 is written as raw quoted text into valueAddRate without being parsed.
                    // Whether a value such as 17 or 0.17 is accepted is decided by the server's
                    // conversion.
                    strValues = strValues + row["增值税率"].ToString().Replace("'", "''") + "',";
                    // [type] 'SU' closes the list. No other fixed columns follow for suppliers.
                    strValues = strValues + "'SU'";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO supplier(number,[name],fullNumber,fullName,itemGroup_id,address,city,province,country,postalCode,Phone,fax,mobilePhone, " + Environment.NewLine;
                    strSql = strSql + " email,homePage,creditLimit,bank,account,shortName,status_id,region_id,contact, " + Environment.NewLine;
                    strSql = strSql + " currency_id,settle_id,taxNum,corperate,valueAddRate," + Environment.NewLine;
                    strSql = strSql + " [type]) " + Environment.NewLine;
                    strSql = strSql + "VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();
                    strOldStatus = row["状态"].ToString();
                    strOldRegion = row["区域"].ToString();
                    strOldCurrency = row["结算币种"].ToString();
                    strOldSettle = row["结算方式"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strSupplierCode + " 名称: " + strSupplierName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 物料数据
        /// <summary>
        /// 物料数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtItem">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportItemData(DataTable dtItem, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strItemCode = "";
            string strItemName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            string strStatusSql = "";
            int iStatus_id = 0;
            string strStockTrackSql = "";
            int iStockTrack_id = 0;
            string strErpClsSql = "";
            // Defaults to 1 when 物料属性 finds no match, unlike the other ids, which fall back to 0.
            int iErpCls_id = 1;
            string strUnitGroupSql = "";
            int iUnitGroup_id = 0;
            string strUnitSql = "";
            int iUnit_id = 0;
            // When the 辅助计量单位 name is not found, this is set to the base unit id at that moment,
            // so an item without a secondary unit carries its base unit in both places.
            int iSecUnit_id = 0;
            string strStockSql = "";
            int iStock_id = 0;
            string strStockPlaceSql = "";
            int iStockPlace_id = 0;
            string strSrDeptSql = "";
            int iSrDept_id = 0;
            string strSrSupplySql = "";
            int iSrSupply_id = 0;
            string strOrderRectorSql = "";
            int iOrderRector_id = 0;

            string strStatus = "";
            string strOldStatus = "";
            string strServClass = "";
            string strOldServClass = "";
            string strUnitGroup = "";
            string strOldUnitGroup = "";
            string strUnit = "";
            string strOldUnit = "";
            string strSecUnit = "";
            string strOldSecUnit = "";
            string strStockPlace = "";
            string strOldStockPlace = "";
            string strStock = "";
            string strOldStock = "";
            string strDept = "";
            string strOldDept = "";
            string strSupplier = "";
            string strOldSupplier = "";
            string strOrderRector = "";
            string strOldOrderRector = "";

            decimal oOrderPrice = 0;
            decimal oPlanPrice = 0;
            // A precision of 4 applies whenever 单价精度 or 数量精度 is empty.
            int iPriceDecimal = 4;
            int iQtyDecimal = 4;
            decimal oSalePrice = 0;
            decimal oLowLimit = 0;
            decimal oHighLimit = 0;
            decimal oSecInv = 0;
            // A ratio of 1 applies when 辅助计量单位换算率 is empty.
            decimal oSecUnitRatio = 1;
            DataSet ds = null;
            DataSet dsClass = null;

            int dtItemNums = dtItem.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtItemNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtItem.Rows)
            {
                try
                {
                    //检查必填数据
                    strItemCode = row["物料代码"].ToString();
                    strItemName = row["物料名称"].ToString();
                    // A duplicate is judged by item.number.
                    strSql = @" SELECT number AS FNumber FROM item WHERE number = '" + strItemCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strItemCode + " 名称: " + strItemName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strItemCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strItemCode + " 名称: " + strItemName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strItemName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strItemCode + " 名称: " + strItemName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Item categories are the itemGroup rows with itemClass_id 4.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 4 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["物料代码"].ToString().Replace("'", "''");
                    string strName = row["物料名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    strStatus = row["使用状态"].ToString().Trim();
                    if (!string.Equals(strStatus, strOldStatus))
                    {
                        // Usage status values are subMessage rows of type 170. The id found goes
                        // to useState_id.
                        strStatusSql = @" SELECT id AS FStatusID FROM subMessage WHERE subMesType_id = 170 AND [name] = '" + row["使用状态"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strStatusSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iStatus_id = int.Parse(dsClass.Tables[0].Rows[0]["FStatusID"].ToString());
                            }
                            else
                            {
                                iStatus_id = 0;
                            }
                        }
                        else
                        {
                            iStatus_id = 0;
                        }
                    }
                    // This lookup is not cached: the same fixed query for 加权平均法 in subMessage type
                    // 200 runs for every row. Its id becomes track_id.
                    strStockTrackSql = @" SELECT id AS FTrackID FROM subMessage WHERE subMesType_id = 200 AND [name] = '加权平均法' ";
                    dsClass = ActiveRecordset.ExecuteDataSet(strStockTrackSql);
                    if (dsClass != null)
                    {
                        if (dsClass.Tables[0].Rows.Count > 0)
                        {
                            iStockTrack_id = int.Parse(dsClass.Tables[0].Rows[0]["FTrackID"].ToString());
                        }
                        else
                        {
                            iStockTrack_id = 0;
                        }
                    }
                    else
                    {
                        iStockTrack_id = 0;
                    }

                    strServClass = row["物料属性"].ToString().Trim();
                    if (!string.Equals(strServClass, strOldServClass))
                    {
                        // Material attributes are subMessage rows of type 210. Unmatched text
                        // leaves erpCls_id at 1.
                        strErpClsSql = @" SELECT id AS FErpClsID FROM subMessage WHERE subMesType_id = 210 AND [name] = '" + row["物料属性"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strErpClsSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iErpCls_id = int.Parse(dsClass.Tables[0].Rows[0]["FErpClsID"].ToString());
                            }
                            else
                            {
                                iErpCls_id = 1;
                            }
                        }
                        else
                        {
                            iErpCls_id = 1;
                        }
                    }
                    strUnitGroup = row["计量单位组"].ToString().Trim();
                    if (!string.Equals(strUnitGroup, strOldUnitGroup))
                    {
                        // The unit group is matched among itemGroup class 7, the class under which
                        // the measure-unit importer files its units.
                        strUnitGroupSql = @" SELECT id AS FUnitGroupID FROM itemGroup WHERE itemClass_id = 7 AND [name] = '" + row["计量单位组"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strUnitGroupSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iUnitGroup_id = int.Parse(dsClass.Tables[0].Rows[0]["FUnitGroupID"].ToString());
                            }
                            else
                            {
                                iUnitGroup_id = 0;
                            }
                        }
                        else
                        {
                            iUnitGroup_id = 0;
                        }
                    }
                    strUnit = row["基本单位"].ToString().Trim();
                    // The base unit is queried again when either the unit text or the unit group
                    // changes, because the lookup is scoped by iUnitGroup_id. The same unit name
                    // under two groups can belong to two different measureUnit rows.
                    if (!string.Equals(strUnit, strOldUnit) || !string.Equals(strUnitGroup, strOldUnitGroup))
                    {
                        // iUnitGroup_id is spliced in as an unquoted number. With group 0, only
                        // units whose itemGroup_id is 0 can match.
                        strUnitSql = @" SELECT id AS FUnitID FROM measureUnit WHERE itemGroup_id = " + iUnitGroup_id + @" AND [name] = '" + row["基本单位"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strUnitSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iUnit_id = int.Parse(dsClass.Tables[0].Rows[0]["FUnitID"].ToString());
                            }
                            else
                            {
                                iUnit_id = 0;
                            }
                        }
                        else
                        {
                            iUnit_id = 0;
                        }
                    }
                    strSecUnit = row["辅助计量单位"].ToString().Trim();
                    // The secondary unit follows the same rule: it is queried again when its own
                    // text or the unit group changes.
                    if (!string.Equals(strSecUnit, strOldSecUnit) || !string.Equals(strUnitGroup, strOldUnitGroup))
                    {
                        strUnitSql = @" SELECT id AS FSecUnitID FROM measureUnit WHERE itemGroup_id = " + iUnitGroup_id + @" AND [name] = '" + row["辅助计量单位"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strUnitSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iSecUnit_id = int.Parse(dsClass.Tables[0].Rows[0]["FSecUnitID"].ToString());
                            }
                            else
                            {
                                iSecUnit_id = iUnit_id;
                            }
                        }
                        else
                        {
                            iSecUnit_id = iUnit_id;
                        }
                    }
                    strStock = row["默认仓库"].ToString().Trim();
                    if (!string.Equals(strStock, strOldStock))
                    {
                        // The default stock is matched by stock.[name] and written to
                        // defaultLoc_id.
                        strStockSql = @" SELECT id AS FStockID FROM stock WHERE [name] = '" + row["默认仓库"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strStockSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iStock_id = int.Parse(dsClass.Tables[0].Rows[0]["FStockID"].ToString());
                            }
                            else
                            {
                                iStock_id = 0;
                            }
                        }
                        else
                        {
                            iStock_id = 0;
                        }
                    }
                    strStockPlace = row["默认仓位"].ToString().Trim();
                    if (!string.Equals(strStockPlace, strOldStockPlace))
                    {
                        // The default stock place is matched by stockPlace.[name] on its own,
                        // without checking the chosen stock. It is written to SP_id.
                        strStockPlaceSql = @" SELECT id AS FStockPlaceID FROM stockPlace WHERE [name] = '" + row["默认仓位"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strStockPlaceSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iStockPlace_id = int.Parse(dsClass.Tables[0].Rows[0]["FStockPlaceID"].ToString());
                            }
                            else
                            {
                                iStockPlace_id = 0;
                            }
                        }
                        else
                        {
                            iStockPlace_id = 0;
                        }
                    }
                    strDept = row["来源部门"].ToString().Trim();
                    if (!string.Equals(strDept, strOldDept))
                    {
                        // The source department is matched by department.[name] and written to
                        // srDept_id.
                        strSrDeptSql = @" SELECT id AS FDeptID FROM department WHERE [name] = '" + row["来源部门"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strSrDeptSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iSrDept_id = int.Parse(dsClass.Tables[0].Rows[0]["FDeptID"].ToString());
                            }
                            else
                            {
                                iSrDept_id = 0;
                            }
                        }
                        else
                        {
                            iSrDept_id = 0;
                        }
                    }
                    strSupplier = row["来源供应商"].ToString().Trim();
                    if (!string.Equals(strSupplier, strOldSupplier))
                    {
                        // The source supplier is matched by supplier.[name] and written to
                        // srSupply_id.
                        strSrSupplySql = @" SELECT id AS FSupplierID FROM supplier WHERE [name] = '" + row["来源供应商"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strSrSupplySql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iSrSupply_id = int.Parse(dsClass.Tables[0].Rows[0]["FSupplierID"].ToString());
                            }
                            else
                            {
                                iSrSupply_id = 0;
                            }
                        }
                        else
                        {
                            iSrSupply_id = 0;
                        }
                    }
                    strOrderRector = row["采购负责人"].ToString().Trim();
                    if (!string.Equals(strOrderRector, strOldOrderRector))
                    {
                        // The buyer is matched by [user].[name] and written to orderRector_id.
                        strOrderRectorSql = @" SELECT id AS FOrderRectorID FROM [user] WHERE [name] = '" + row["采购负责人"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strOrderRectorSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iOrderRector_id = int.Parse(dsClass.Tables[0].Rows[0]["FOrderRectorID"].ToString());
                            }
                            else
                            {
                                iOrderRector_id = 0;
                            }
                        }
                        else
                        {
                            iOrderRector_id = 0;
                        }
                    }

                    // Each numeric field works the same way: an empty cell takes its default,
                    // otherwise the trimmed text must parse. 单价精度 2 gives 2, while 2.0 makes
                    // int.Parse throw and fails the whole row.
                    if (string.IsNullOrEmpty(row["订货单价"].ToString()))
                    {
                        oOrderPrice = 0;
                    }
                    else
                    {
                        oOrderPrice = decimal.Parse(row["订货单价"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["计划单价"].ToString()))
                    {
                        oPlanPrice = 0;
                    }
                    else
                    {
                        oPlanPrice = decimal.Parse(row["计划单价"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["单价精度"].ToString()))
                    {
                        iPriceDecimal = 4;
                    }
                    else
                    {
                        iPriceDecimal = int.Parse(row["单价精度"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["数量精度"].ToString()))
                    {
                        iQtyDecimal = 4;
                    }
                    else
                    {
                        iQtyDecimal = int.Parse(row["数量精度"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["销售单价"].ToString()))
                    {
                        oSalePrice = 0;
                    }
                    else
                    {
                        oSalePrice = decimal.Parse(row["销售单价"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["最低存量"].ToString()))
                    {
                        oLowLimit = 0;
                    }
                    else
                    {
                        oLowLimit = decimal.Parse(row["最低存量"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["最高存量"].ToString()))
                    {
                        oHighLimit = 0;
                    }
                    else
                    {
                        oHighLimit = decimal.Parse(row["最高存量"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["安全库存"].ToString()))
                    {
                        oSecInv = 0;
                    }
                    else
                    {
                        oSecInv = decimal.Parse(row["安全库存"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["辅助计量单位换算率"].ToString()))
                    {
                        oSecUnitRatio = 1;
                    }
                    else
                    {
                        oSecUnitRatio = decimal.Parse(row["辅助计量单位换算率"].ToString().Trim());
                    }

                    // The VALUES list has to line up with the 48 columns of the INSERT. The first
                    // 28 come from the row and the lookups, then six unit columns, eleven fixed
                    // settings, and finally [type], deleted and systemic.
                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    strValues = strValues + iGroupID + "','" + row["规格型号"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["助记码"].ToString().Replace("'", "''") + "','" + iErpCls_id + "','" + oOrderPrice + "','";
                    strValues = strValues + iUnitGroup_id + "','" + iUnit_id + "','";
                    strValues = strValues + iStock_id + "','" + iStockPlace_id + "','" + iSrDept_id + "','";
                    strValues = strValues + iSrSupply_id + "','";
                    strValues = strValues + iQtyDecimal + "','" + oLowLimit + "','";
                    strValues = strValues + oHighLimit + "','" + oSecInv + "','";
                    strValues = strValues + iStatus_id + "','" + iSecUnit_id + "','" + oSecUnitRatio + "','";
                    strValues = strValues + iOrderRector_id + "','" + iPriceDecimal + "','";
                    strValues = strValues + oSalePrice + "','" + oPlanPrice + "','";
                    strValues = strValues + row["图号"].ToString().Replace("'", "''") + "','" + row["备注"].ToString().Replace("'", "''") + "',";
                    // The base unit id also fills orderUnit_id, storeUnit_id, saleUnit_id and
                    // productUnit_id, with coefficient 1 for the order and store units.
                    strValues = strValues + iUnit_id + ",1," + iUnit_id + ",1," + iUnit_id + "," + iUnit_id + ",";
                    // After track_id come batchManager 0, isSnManager 0, stockTime 0, taxRate 17,
                    // inHightLimit 0, inLowLimit 0, leadTime 0, isKeyItem 0, isBackFlush 0 and
                    // isSale 1.
                    strValues = strValues +  iStockTrack_id +",0,0,0,17,0,0,0,0,0,1,";
                    // [type] 'IV', then deleted 0 and systemic 0.
                    strValues = strValues + "'IV',0,0";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO item(number,[name],fullNumber,fullName,itemGroup_id,model,helpCode,erpCls_id,orderPrice,unitGroup_id,unit_id, " + Environment.NewLine;
                    strSql = strSql + " defaultLoc_id,SP_id,srDept_id,srSupply_id,qtyDecimal,lowLimit,highLimit,secInv,useState_id,secUnit_id,secCoefficient, " + Environment.NewLine;
                    strSql = strSql + " orderRector_id,priceDecimal,salePrice,planPrice,chartNumber,note,  " + Environment.NewLine;
                    strSql = strSql + " orderUnit_id,orderCoefficient,storeUnit_id,storeCoefficient,saleUnit_id,productUnit_id, " + Environment.NewLine;
                    strSql = strSql + "track_id,batchManager,isSnManager,stockTime,taxRate,inHightLimit,inLowLimit,leadTime,isKeyItem,isBackFlush,isSale," + Environment.NewLine;
                    strSql = strSql + " [type],deleted,systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    // All eleven cache keys advance before the insert runs. They hold untrimmed
                    // cell text, while the comparisons above use trimmed text.
                    strGroupName = row["所属类别"].ToString();
                    strOldStatus = row["使用状态"].ToString();
                    strOldServClass = row["物料属性"].ToString();
                    strOldUnitGroup = row["计量单位组"].ToString();
                    strOldUnit = row["基本单位"].ToString();
                    strOldSecUnit = row["辅助计量单位"].ToString();
                    strOldStock = row["默认仓库"].ToString();
                    strOldStockPlace = row["默认仓位"].ToString();
                    strOldDept = row["来源部门"].ToString();
                    strOldSupplier = row["来源供应商"].ToString();
                    strOldOrderRector = row["采购负责人"].ToString();
                    
                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    // Parse failures of any of the eight numeric cells, lookup errors and insert
                    // errors all end here as one failed row.
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strItemCode + " 名称: " + strItemName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 分支机构数据
        /// <summary>
        /// 分支机构数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtSonCompany">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportSonCompanyData(DataTable dtSonCompany, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strSonCompanyCode = "";
            string strSonCompanyName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            string strRegionSql = "";
            int iRegion_id = 0;
            string strAssetshipSql = "";
            int iAssetship_id = 0;
            string strSupperDeptSql = "";
            int iSupperDept_id = 0;

            string strRegion = "";
            string strOldRegion = "";
            string strAssetship = "";
            string strOldAssetship = "";
            string strSupperDept = "";
            string strOldSupperDept = "";

            // The investment amount and ratio are 0 when their cells are empty.
            decimal oInvestAmt = 0;
            decimal oInvestRate = 0;
            DataSet ds = null;
            DataSet dsClass = null;

            int dtSonCompanyNums = dtSonCompany.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtSonCompanyNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtSonCompany.Rows)
            {
                try
                {
                    //检查必填数据
                    strSonCompanyCode = row["分支机构代码"].ToString();
                    strSonCompanyName = row["分支机构名称"].ToString();
                    // A duplicate is judged by sonCompany.number.
                    strSql = @" SELECT number AS FNumber FROM sonCompany WHERE number = '" + strSonCompanyCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strSonCompanyCode + " 名称: " + strSonCompanyName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strSonCompanyCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strSonCompanyCode + " 名称: " + strSonCompanyName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strSonCompanyName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strSonCompanyCode + " 名称: " + strSonCompanyName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Branch categories are the itemGroup rows with itemClass_id 10.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 10 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["分支机构代码"].ToString().Replace("'", "''");
                    string strName = row["分支机构名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    strRegion = row["区域"].ToString().Trim();
                    if (!string.Equals(strRegion, strOldRegion))
                    {
                        strRegionSql = @" SELECT id AS FRegionID FROM subMessage WHERE subMesType_id = 26 AND [name] = '" + row["区域"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strRegionSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iRegion_id = int.Parse(dsClass.Tables[0].Rows[0]["FRegionID"].ToString());
                            }
                            else
                            {
                                iRegion_id = 0;
                            }
                        }
                        else
                        {
                            iRegion_id = 0;
                        }
                    }
                    strAssetship = row["资产关系"].ToString().Trim();
                    if (!string.Equals(strAssetship, strOldAssetship))
                    {
                        // Asset relations are subMessage rows of type 51. The id found goes to
                        // assetship_id.
                        strAssetshipSql = @" SELECT id AS FAssetshipID FROM subMessage WHERE subMesType_id = 51 AND [name] = '" + row["资产关系"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strAssetshipSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iAssetship_id = int.Parse(dsClass.Tables[0].Rows[0]["FAssetshipID"].ToString());
                            }
                            else
                            {
                                iAssetship_id = 0;
                            }
                        }
                        else
                        {
                            iAssetship_id = 0;
                        }
                    }
                    strSupperDept = row["上级主管部门"].ToString().Trim();
                    if (!string.Equals(strSupperDept, strOldSupperDept))
                    {
                        // The superior department is matched by department.[name] and written to
                        // supperDept_id.
                        strSupperDeptSql = @" SELECT id AS FSupperDeptID FROM department WHERE [name] = '" + row["上级主管部门"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strSupperDeptSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iSupperDept_id = int.Parse(dsClass.Tables[0].Rows[0]["FSupperDeptID"].ToString());
                            }
                            else
                            {
                                iSupperDept_id = 0;
                            }
                        }
                        else
                        {
                            iSupperDept_id = 0;
                        }
                    }
                    if (string.IsNullOrEmpty(row["投资金额"].ToString()))
                    {
                        oInvestAmt = 0;
                    }
                    else
                    {
                        oInvestAmt = decimal.Parse(row["投资金额"].ToString().Trim());
                    }
                    if (string.IsNullOrEmpty(row["投资比例"].ToString()))
                    {
                        oInvestRate = 0;
                    }
                    else
                    {
                        // A ratio cell such as 30% makes decimal.Parse throw, and the row fails.
                        // 30 or 0.3 pass and are stored as given.
                        oInvestRate = decimal.Parse(row["投资比例"].ToString().Trim());
                    }

                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    strValues = strValues + iGroupID + "','" + iRegion_id + "','";
                    strValues = strValues + iAssetship_id + "','" + iSupperDept_id + "','";
                    strValues = strValues + oInvestAmt + "','" + oInvestRate + "',";
                    // Fixed tail: [type] 'SC', deleted 0, systemic 0.
                    strValues = strValues + "'SC',0,0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO sonCompany(number,[name],fullNumber,fullName,itemGroup_id,region_id,assetship_id,supperDept_id,investAmt,investRate, " + Environment.NewLine;
                    strSql = strSql + " [type],deleted,systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();
                    strOldRegion = row["区域"].ToString();
                    strOldAssetship = row["资产关系"].ToString();
                    strOldSupperDept = row["上级主管部门"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strSonCompanyCode + " 名称: " + strSonCompanyName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 银行账户数据
        /// <summary>
        /// 银行账户数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtBankAccount">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportBankAccountData(DataTable dtBankAccount, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strBankAccountCode = "";
            string strBankAccountName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

           
            DataSet ds = null;
            DataSet dsClass = null;

            int dtBankAccountNums = dtBankAccount.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtBankAccountNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtBankAccount.Rows)
            {
                try
                {
                    //检查必填数据
                    strBankAccountCode = row["代码"].ToString();
                    strBankAccountName = row["名称"].ToString();
                    // A duplicate is judged by bankAccount.number, using the sheet's plain 代码
                    // column.
                    strSql = @" SELECT number AS FNumber FROM bankAccount WHERE number = '" + strBankAccountCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strBankAccountCode + " 名称: " + strBankAccountName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strBankAccountCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strBankAccountCode + " 名称: " + strBankAccountName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strBankAccountName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strBankAccountCode + " 名称: " + strBankAccountName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Bank-account categories are the itemGroup rows with itemClass_id 2024.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 2024 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["代码"].ToString().Replace("'", "''");
                    string strName = row["名称"].ToString().Replace("'", "''"); 
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);
                    
                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    // Every account field is copied as text, and none is looked up. 对应的客户编号 and
                    // 对应的银行机构号 are stored exactly as given in accountUserNumber and
                    // accountDeptNumber.
                    strValues = strValues + iGroupID + "','" + row["银行账户号码"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["银行账户名称"].ToString().Replace("'", "''") + "','" + row["开户行"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["开户行联行号"].ToString().Replace("'", "''") + "','" + row["账户地区码"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["账户地区名"].ToString().Replace("'", "''") + "','" + row["对应的客户编号"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["对应的银行机构号"].ToString().Replace("'", "''") + "','" + row["备注"].ToString().Replace("'", "''") + "',";
                    // Fixed tail: [type] 'BA', deleted 0, isInnerAccount 0, systemic 0.
                    strValues = strValues + "'BA',0,0,0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO bankAccount(number,[name],fullNumber,fullName,itemGroup_id,accountNumber,accountName,accountBranch,accountBranchNumber, " + Environment.NewLine;
                    strSql = strSql + " accountAreaCode,accountAreaName,accountUserNumber,accountDeptNumber,note, " + Environment.NewLine;
                    strSql = strSql + " [type],deleted,isInnerAccount,systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strBankAccountCode + " 名称: " + strBankAccountName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 工作中心数据
        /// <summary>
        /// 工作中心数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtWorkCenter">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportWorkCenterData(DataTable dtWorkCenter, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strWorkCenterCode = "";
            string strWorkCenterName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            string strFDeptIDSql = "";
            int iDeptID = 0;
            // Default only. It is reassigned from 关键工作中心 on every row.
            int iIsKey = 0;

            string strDept = "";
            string strOldDept = "";
            
            DataSet ds = null;
            DataSet dsClass = null;

            int dtWorkCenterNums = dtWorkCenter.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtWorkCenterNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtWorkCenter.Rows)
            {
                try
                {
                    //检查必填数据
                    strWorkCenterCode = row["工作中心代码"].ToString();
                    strWorkCenterName = row["工作中心名称"].ToString();
                    // A duplicate is judged by workCenter.number.
                    strSql = @" SELECT number AS FNumber FROM workCenter WHERE number = '" + strWorkCenterCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strWorkCenterCode + " 名称: " + strWorkCenterName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strWorkCenterCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strWorkCenterCode + " 名称: " + strWorkCenterName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strWorkCenterName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strWorkCenterCode + " 名称: " + strWorkCenterName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Work-center categories are the itemGroup rows with itemClass_id 14.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 14 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["工作中心代码"].ToString().Replace("'", "''");
                    string strName = row["工作中心名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);
                    
                    strDept = row["所属部门"].ToString().Trim();
                    if (!string.Equals(strDept, strOldDept))
                    {
                        // The department is matched by department.[name] and written to
                        // department_id. No match gives 0.
                        strFDeptIDSql = @" SELECT id AS FDeptID FROM department WHERE [name] = '" + row["所属部门"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFDeptIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iDeptID = int.Parse(dsClass.Tables[0].Rows[0]["FDeptID"].ToString());
                            }
                            else
                            {
                                iDeptID = 0;
                            }
                        }
                        else
                        {
                            iDeptID = 0;
                        }
                    }
                    // 是 gives isKey 1. 否, an empty cell and any other text give 0.
                    if (row["关键工作中心"].ToString().Trim() == "是")
                    {
                        iIsKey = 1;
                    }
                    else if (row["关键工作中心"].ToString().Trim() == "否")
                    {
                        iIsKey = 0;
                    }
                    else
                    {
                        iIsKey = 0;
                    }

                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    strValues = strValues + iGroupID + "','" + iDeptID + "','";
                    // 设备数, 人员数, 利用率 and 效率 are copied as quoted text without parsing. Their
                    // conversion into deviceNumber, personNumber, useingRate and efficiency is
                    // left to the server.
                    strValues = strValues + iIsKey + "','" + row["设备数"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["人员数"].ToString().Replace("'", "''") + "','" + row["利用率"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["效率"].ToString().Replace("'", "''") + "','" + row["备注"].ToString().Replace("'", "''") + "',";
                    // Fixed tail: [type] 'WR', calID 999, Systemic 0.
                    strValues = strValues + "'WR',999,0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO workCenter(number,[name],fullNumber,fullName,itemGroup_id,department_id,isKey,deviceNumber,personNumber, " + Environment.NewLine;
                    strSql = strSql + " useingRate,efficiency,note, " + Environment.NewLine;
                    strSql = strSql + " [type],calID,Systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();
                    strOldDept = row["所属部门"].ToString();
                    

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strWorkCenterCode + " 名称: " + strWorkCenterName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion
        
        
        #region 工种数据
        /// <summary>
        /// 工种数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtJobType">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportJobTypeData(DataTable dtJobType, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strJobTypeCode = "";
            string strJobTypeName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            // The salary is 0 when 标准工资 is empty.
            decimal oSalary = 0;

            DataSet ds = null;
            DataSet dsClass = null;

            int dtJobTypeNums = dtJobType.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtJobTypeNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtJobType.Rows)
            {
                try
                {
                    //检查必填数据
                    strJobTypeCode = row["工种代码"].ToString();
                    strJobTypeName = row["工种名称"].ToString();
                    // A duplicate is judged by jobType.number.
                    strSql = @" SELECT number AS FNumber FROM jobType WHERE number = '" + strJobTypeCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strJobTypeCode + " 名称: " + strJobTypeName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strJobTypeCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strJobTypeCode + " 名称: " + strJobTypeName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strJobTypeName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strJobTypeCode + " 名称: " + strJobTypeName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Job-type categories are the itemGroup rows with itemClass_id 18.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 18 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["工种代码"].ToString().Replace("'", "''");
                    string strName = row["工种名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    if (string.IsNullOrEmpty(row["标准工资"].ToString()))
                    {
                        oSalary = 0;
                    }
                    else
                    {
                        // A salary cell such as 3,500 goes through decimal.Parse's default number
                        // style, which accepts the thousands separator of the current culture.
                        // Text that is not a number fails the row.
                        oSalary = decimal.Parse(row["标准工资"].ToString().Trim());
                    }
                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    strValues = strValues + iGroupID + "','" + oSalary + "','" + row["备注"].ToString().Replace("'", "''") +"',";
                    // Fixed tail: [type] 'GZ', deleted 0, Systemic 0.
                    strValues = strValues + "'GZ',0,0 ";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO jobType(number,[name],fullNumber,fullName,itemGroup_id,salary,note, " + Environment.NewLine;
                    strSql = strSql + " [type],deleted,Systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();


                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strJobTypeCode + " 名称: " + strJobTypeName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion


        #region 设备数据
        /// <summary>
        /// 设备数据进行数据转换，然后导入到账套数据库
        /// </summary>
        /// <param name="dtDevice">数据</param>
        /// <param name="iSucceedNums">输入成功的行数</param>
        /// <param name="iFailedNums">输入失败的行数</param>
        /// <param name="strReturnMsg">导入信息</param>
        private void ImportDeviceData(DataTable dtDevice, ref int iSucceedNums, ref int iFailedNums,
                                        ref string strReturnMsg)
        {
            string strDeviceCode = "";
            string strDeviceName = "";
            string strSql = "";
            string strFullNumber = "";
            string strFullName = "";
            string strValues = "";
            string strFGroupIDSql = "";
            int iGroupID = 0;
            string strGroupName = "";
            string strFGroup_Number = "";

            string strFGroup_FClassFullNumber = "";
            string strFGroup_FClassFullName = "";

            string strDeviceProSql = "";
            int iDevicePro = 0;
            string strDeviceStatusSql = "";
            int iDeviceStatus = 0;
            string strUseDeptSql = "";
            int iUseDept = 0;
            string strSupplierSql = "";
            int iSupplier_id = 0;
            string strTechLevelSql = "";
            int iTechLevel_id = 0;

            // Default only. It is reassigned from 设备用途 on every row.
            int iUseType = 0;
            decimal oPowerCap = 0;
            decimal oWorkTime = 0;

            string strDeviceProperty = "";
            string strOldDeviceProperty = "";
            string strDeviceStatus = "";
            string strOldDeviceStatus = "";
            string strUseDept = "";
            string strOldUseDept = "";
            string strSupplier = "";
            string strOldSupplier = "";
            string strTechLevel = "";
            string strOldTechLevel = "";

            DataSet ds = null;
            DataSet dsClass = null;

            int dtDeviceNums = dtDevice.Rows.Count;
            progressBar1.Minimum = 0;
            progressBar1.Value = progressBar1.Minimum;
            progressBar1.Maximum = dtDeviceNums;

            // 遍历放在数据库中
            foreach (DataRow row in dtDevice.Rows)
            {
                try
                {
                    //检查必填数据
                    strDeviceCode = row["设备代码"].ToString();
                    strDeviceName = row["设备名称"].ToString();
                    // A duplicate is judged by ICDeviceAccount.number.
                    strSql = @" SELECT number AS FNumber FROM ICDeviceAccount WHERE number = '" + strDeviceCode.Replace("'", "''") + @"' ";
                    ds = ActiveRecordset.ExecuteDataSet(strSql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strDeviceCode + " 名称: " + strDeviceName + " 错误:  存在代码重复的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strDeviceCode))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strDeviceCode + " 名称: " + strDeviceName + " 错误:  存在代码为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }
                    if (string.IsNullOrEmpty(strDeviceName))
                    {
                        iFailedNums++;
                        strReturnMsg = strReturnMsg + " 代码: " + strDeviceCode + " 名称: " + strDeviceName + " 错误:  存在名称为空的记录！" + Environment.NewLine;
                        progressBar1.Value += 1;

                        Application.DoEvents();
                        lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                        Application.DoEvents();
                        continue;
                    }

                    strFGroup_Number = row["所属类别"].ToString();

                    if (!string.Equals(strFGroup_Number, strGroupName))
                    {
                        strFGroup_FClassFullNumber = strFGroup_FClassFullName = "";
                        // Device categories are the itemGroup rows with itemClass_id 16.
                        strFGroupIDSql = @" SELECT id AS FGroupID,isnull(number,'') as FClassFullNumber,isnull(fullName,'') as FClassFullName FROM itemGroup WHERE itemClass_id = 16 AND [name] = '" + row["所属类别"].ToString().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strFGroupIDSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iGroupID = int.Parse(dsClass.Tables[0].Rows[0]["FGroupID"].ToString());
                                strFGroup_FClassFullNumber = dsClass.Tables[0].Rows[0]["FClassFullNumber"].ToString();
                                strFGroup_FClassFullName = dsClass.Tables[0].Rows[0]["FClassFullName"].ToString();
                            }
                            else
                            {
                                iGroupID = 0;
                            }
                        }
                        else
                        {
                            iGroupID = 0;
                        }
                    }

                    //数据转换 make up special data
                    string strCode = row["设备代码"].ToString().Replace("'", "''");
                    string strName = row["设备名称"].ToString().Replace("'", "''");
                    strFullNumber = (strFGroup_FClassFullNumber + "." + strCode);
                    strFullName = (strFGroup_FClassFullName + "_" + strName);

                    strDeviceProperty = row["设备属性"].ToString().Trim();
                    if (!string.Equals(strDeviceProperty, strOldDeviceProperty))
                    {
                        // Device properties are subMessage rows of type 422. The id found goes to
                        // attribute_id.
                        strDeviceProSql = @" SELECT id AS FDevicePropID FROM subMessage WHERE subMesType_id = 422 AND [name] = '" + row["设备属性"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strDeviceProSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iDevicePro = int.Parse(dsClass.Tables[0].Rows[0]["FDevicePropID"].ToString());
                            }
                            else
                            {
                                iDevicePro = 0;
                            }
                        }
                        else
                        {
                            iDevicePro = 0;
                        }
                    }
                    strDeviceStatus = row["设备状态"].ToString().Trim();
                    if (!string.Equals(strDeviceStatus, strOldDeviceStatus))
                    {
                        // Device status values are subMessage rows of type 10020. The id found
                        // goes to devStatus_id.
                        strDeviceStatusSql = @" SELECT id AS FDeviceStatusID FROM subMessage WHERE subMesType_id = 10020 AND [name] = '" + row["设备状态"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strDeviceStatusSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iDeviceStatus = int.Parse(dsClass.Tables[0].Rows[0]["FDeviceStatusID"].ToString());
                            }
                            else
                            {
                                iDeviceStatus = 0;
                            }
                        }
                        else
                        {
                            iDeviceStatus = 0;
                        }
                    }
                   
                    // 生产 gives purpose 0, any other non-empty text gives 1, and an empty cell
                    // gives 0.
                    if (!string.IsNullOrEmpty(row["设备用途"].ToString()))
                    {
                         if (row["设备用途"].ToString().Trim() == "生产")
                         {
                             iUseType = 0;
                         }
                         else
                         {
                             iUseType = 1;
                         }
                    }
                    else
                    {
                        iUseType = 0;
                    }
                    
                    strUseDept = row["使用部门"].ToString().Trim();
                    if (!string.Equals(strUseDept, strOldUseDept))
                    {
                        // The using department is matched by department.[name] and written to
                        // department_id.
                        strUseDeptSql = @" SELECT id AS FUseDeptID FROM department WHERE  [name] = '" + row["使用部门"].ToString().Trim().Replace("'","''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strUseDeptSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iUseDept = int.Parse(dsClass.Tables[0].Rows[0]["FUseDeptID"].ToString());
                            }
                            else
                            {
                                iUseDept = 0;
                            }
                        }
                        else
                        {
                            iUseDept = 0;
                        }
                    }

                    strSupplier = row["供应商"].ToString().Trim();
                    if (!string.Equals(strSupplier, strOldSupplier))
                    {
                        // The supplier is matched by supplier.[name] and written to supplier_id.
                        strSupplierSql = @" SELECT id AS FSupplierID FROM supplier WHERE  [name] = '" + row["供应商"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strSupplierSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iSupplier_id = int.Parse(dsClass.Tables[0].Rows[0]["FSupplierID"].ToString());
                            }
                            else
                            {
                                iSupplier_id = 0;
                            }
                        }
                        else
                        {
                            iSupplier_id = 0;
                        }
                    }
                    strTechLevel = row["技术水平"].ToString().Trim();
                    if (!string.Equals(strTechLevel, strOldTechLevel))
                    {
                        // Technical levels are subMessage rows of type 10019. The id found goes to
                        // techLevel_id.
                        strTechLevelSql = @" SELECT id AS FTechLevelID FROM subMessage WHERE subMesType_id = 10019 AND [name] = '" + row["技术水平"].ToString().Trim().Replace("'", "''") + @"' ";
                        dsClass = ActiveRecordset.ExecuteDataSet(strTechLevelSql);
                        if (dsClass != null)
                        {
                            if (dsClass.Tables[0].Rows.Count > 0)
                            {
                                iTechLevel_id = int.Parse(dsClass.Tables[0].Rows[0]["FTechLevelID"].ToString());
                            }
                            else
                            {
                                iTechLevel_id = 0;
                            }
                        }
                        else
                        {
                            iTechLevel_id = 0;
                        }
                    }
                    // These values are parsed without Trim. decimal.Parse's default style already
                    // allows surrounding spaces, so " 7.5 " still gives 7.5.
                    if (!string.IsNullOrEmpty(row["动力容量"].ToString()))
                    {
                        oPowerCap = decimal.Parse(row["动力容量"].ToString());
                    }
                    else
                    {
                        oPowerCap = 0;
                    }
                    if (!string.IsNullOrEmpty(row["日制度工作时间"].ToString()))
                    {
                        oWorkTime = decimal.Parse(row["日制度工作时间"].ToString());
                    }
                    else
                    {
                        oWorkTime = 0;
                    }
                    
                    
                    strValues = "'" + strCode + "','" + strName + "','" + strFullNumber + "','" + strFullName + "','";
                    strValues = strValues + iGroupID + "','" + row["设备规格"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["设备型号"].ToString().Replace("'", "''") + "','" + iDevicePro + "','" + iDeviceStatus + "','";
                    // ABC分类 is the only copied text field here that is trimmed before quoting.
                    strValues = strValues + row["ABC分类"].ToString().Trim().Replace("'", "''") + "','" + iUseType + "','";
                    // 启用日期 and, further down, 出厂日期 are inserted as the text ToString gives for the
                    // cell.
                    strValues = strValues + row["启用日期"].ToString().Replace("'", "''") + "','" + iUseDept + "','";
                    strValues = strValues + row["安装地点"].ToString().Replace("'", "''") + "','" + iSupplier_id + "','";
                    strValues = strValues + row["图号"].ToString().Replace("'", "''") + "','" + row["制造商"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["国别"].ToString().Replace("'", "''") + "','" + row["出厂编号"].ToString().Replace("'", "''") + "','";
                    strValues = strValues + row["出厂日期"].ToString().Replace("'", "''") + "','" + iTechLevel_id + "','";
                    strValues = strValues + oPowerCap + "','" + oWorkTime + "','";
                    strValues = strValues + row["备注"].ToString().Replace("'", "''") + "',";
                    // Fixed tail: [type] 'DA', systemic 0.
                    strValues = strValues + "'DA',0";

                    //插入数据库中
                    strSql = "";
                    strSql = strSql + " INSERT INTO ICDeviceAccount(number,[name],fullNumber,fullName,itemGroup_id,specification,model,attribute_id,devStatus_id,abcType,purpose, " + Environment.NewLine;
                    strSql = strSql + " beginUseDate,department_id,settingPlace,supplier_id,drawingNumber,Manufacturer,country,leaveFactoryNo,leaveFactoryDate," + Environment.NewLine;
                    strSql = strSql + " techLevel_id,powerCap,workTime,note, " + Environment.NewLine;
                    strSql = strSql + " [type],systemic) " + Environment.NewLine;
                    strSql = strSql + " VALUES(" + strValues + @")" + Environment.NewLine;

                    strGroupName = row["所属类别"].ToString();
                    strOldDeviceProperty = row["设备属性"].ToString();
                    strOldDeviceStatus = row["设备状态"].ToString();
                    strOldUseDept = row["使用部门"].ToString();
                    strOldSupplier = row["供应商"].ToString();
                    strOldTechLevel = row["技术水平"].ToString();

                    if (!String.IsNullOrEmpty(strSql.Trim()))
                    {
                        int iExecute = ActiveRecordset.ExecuteNonQuery(strSql);
                    }

                    iSucceedNums++;
                    progressBar1.Value += 1;
                }
                catch (System.Exception ex)
                {
                    iFailedNums++;
                    strReturnMsg = strReturnMsg + " 代码: " + strDeviceCode + " 名称: " + strDeviceName + " 导入数据库时发生错误,原因为:" + Environment.NewLine;
                    strReturnMsg = strReturnMsg + ex.Message + Environment.NewLine;
                    progressBar1.Value += 1;
                }
                finally
                {
                    Application.DoEvents();
                    lblRecordNums.Text = progressBar1.Value.ToString() + "/" + progressBar1.Maximum.ToString();
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region 另存为
        /// <summary>
        /// Asks for a .txt path, starting in the application's folder, and confirms only when
        /// SaveFile returns true. A cancelled dialog does nothing, and a failed write shows
        /// SaveFile's own error message instead.
        /// </summary>
        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            string strFilePath = string.Empty;
            bool bSaveSuccess = false;

            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            saveFileDialog1.InitialDirectory = Application.StartupPath;
            saveFileDialog1.Filter = "文本文件|*.txt";
            // With RestoreDirectory false, the dialog does not restore the process's current
            // directory after it closes.
            saveFileDialog1.RestoreDirectory = false;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                strFilePath = saveFileDialog1.FileName;
                bSaveSuccess = SaveFile(strFilePath);
                if (bSaveSuccess)
                {
                    MessageService.ShowMessage("保存成功！");
                }
            }
        }

        /// <summary>
        /// Writes the accumulated result text, followed by a line with the completion time. It
        /// returns false after showing the error when the path cannot be created or written.
        /// </summary>
        private bool SaveFile(string strFileName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(txtBoxMResultInfo.Text + Environment.NewLine);
            // The date and the time are joined with no separator, each in the long format of the
            // current culture.
            sb.Append("本次导入操作完成时间:" + DateTime.Now.ToLongDateString() + DateTime.Now.ToLongTimeString());

            try
            {
                // File.Create overwrites an existing file of that name instead of appending to it.
                using (Stream s = System.IO.File.Create(strFileName))
                {
                    // A StreamWriter built without an encoding writes UTF-8. Disposing it flushes
                    // the text before the outer using disposes the stream.
                    using (StreamWriter writer = new StreamWriter(s))
                    {
                        writer.Write(sb.ToString());
                    }
                }

                return true;
            }
            catch (System.Exception ex)
            {
                MessageService.ShowError("写入文件失败！错误信息：" + ex.Message);
                return false;
            }
        }
        #endregion
    }
}
