/*
 * Lists every warehouse from the stock table in a C1FlexGrid with a checkbox column, and on OK
 * creates one stock-check bill per checked warehouse, with entries copied from that warehouse's
 * inventory. GetSelectStockIDs fills two parallel arrays that the later steps read by the same
 * index, so it must run first. The bills are created only after two per-warehouse checks pass: no
 * open stock bill touches the warehouse, and the warehouse has inventory rows. The date controls
 * are disabled in the designer, and the code dates bills with the database's GetDate().
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Framework.Kernel;
using Framework.Script;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 选择要盘点的仓库的窗体。
    /// </summary>
    public class SelCheckStockForm : Form
    {
        #region 属性

        /// <summary>
        /// Parallel to _arrSelStockNames: the same index always refers to the same checked
        /// warehouse, in grid row order.
        /// </summary>
        private int[] _arrSelStockIDs;
        private string[] _arrSelStockNames;
        /// <summary>
        /// Selected IDs are appended here with no separator, so IDs 3 and 12 become "312".
        /// </summary>
        private string _strSelStockIDs = string.Empty;
        private TabControl tabControl;
        private TabPage tabPageStock;
        private DateTimePicker dateTimePicker1;
        private RadioButton rdbtnSpecDate;
        private RadioButton rdbtnCurrentDate;
        private Label label1;
        private Button btnOK;
        private Button btnExit;
        private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGrid1;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region 构造函数

        public SelCheckStockForm()
        {
            this.InitializeComponent();

            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
        }

        #endregion

        #region 方法

        private void SelCheckStockForm_Load(object sender, EventArgs e)
        {
            this.FillStockToListView();
        }

        /// <summary>
        /// 把全部仓库填充到列表中
        /// </summary>
        private void FillStockToListView()
        {
            DataSet ds = null;

            DataTable dt = null;

            // Every row starts unchecked because the bit column is a constant 0. The grid's fixed
            // column 0 shifts the data columns by one, which gives column 1 = selection, 2 = id, 3
            // = code and 4 = name, the indexes that GetSelectStockIDs reads.
            string strSQL = "SELECT CAST(0 AS bit) AS '选择',[id],[number] AS '代码',[name] AS '名称' FROM stock";

            ds = Framework.ActiveRecord.ActiveRecordset.ExecuteDataSet(strSQL);

            if (ds != null)
            {
                dt = ds.Tables[0];

                this.c1FlexGrid1.DataSource = dt;

                // Row 0 is the header row, so data rows start at 1, and each row's fixed cell
                // shows its own 1-based row number.
                this.c1FlexGrid1[0, 0] = "行号";
                for (int i = 1; i < this.c1FlexGrid1.Rows.Count; i++)
                {
                    this.c1FlexGrid1[i, 0] = i;
                }

                // Hides only the id column from view; its values stay in the grid for
                // GetSelectStockIDs to read.
                this.c1FlexGrid1.Cols[2].Visible = false;
            }
        }

        /// <summary>
        /// Runs the steps in order: selection, open-bill check, inventory check, bill creation. The
        /// first failing step shows its message, and nothing after it runs.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!this.GetSelectStockIDs())
            {
                Framework.Kernel.MessageService.ShowMessage("请选择将要盘点的仓库!");
            }
            else
            {
                string noCheckStockName = string.Empty;
                bool noChecked = this.IsExistsUnCheckBill(ref noCheckStockName);

                if (noChecked)
                {
                    MessageService.ShowMessage("以下仓库存在未审核的单据，不能创建盘点方案！" + Environment.NewLine + noCheckStockName);
                }
                else
                {
                    string noQtyStockName = string.Empty;
                    bool hasDate = this.IsHasDateInInventory(ref noQtyStockName);

                    if (!hasDate)
                    {
                        MessageService.ShowMessage("以下仓库没有库存数据，不能创建盘点方案！" + Environment.NewLine + noQtyStockName);
                    }
                    else
                    {
                        this.InsertInvDateToTable();
                    }
                }
            }
        }

        /// <summary>
        /// Queries each selected warehouse for any bill with status 'OP' that has an entry naming
        /// that warehouse as either DC or SC stock; ISNULL turns a missing stock id into 0. The
        /// name of each warehouse with such a bill is appended to the ref string, followed by a
        /// newline. The method returns true when any name was added, and the caller passes an empty
        /// string.
        /// </summary>
        private bool IsExistsUnCheckBill(ref string noCheckStockName)
        {
            for (int i = 0; i < _arrSelStockIDs.Length; i++)
            {
                int selectStockId = _arrSelStockIDs[i];
                string selectStockName = _arrSelStockNames[i];

                string strSql = " SELECT TOP 1 * FROM icstockbill t " + Environment.NewLine;
                strSql += " LEFT JOIN icstockbillEntry t1 ON(t.[id] = t1.[parent_id]) " + Environment.NewLine;
                strSql += " WHERE (ISNULL(t1.DCStock_id,0) = " + selectStockId + " OR ISNULL(t1.SCStock_id,0) = " + selectStockId + ") " + Environment.NewLine;
                strSql += " AND t.[status] = 'OP'" + Environment.NewLine;

                DataSet ds = Framework.ActiveRecord.ActiveRecordset.ExecuteDataSet(strSql);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    noCheckStockName += (selectStockName + Environment.NewLine);
                }
            }

            if (string.IsNullOrEmpty(noCheckStockName))
            {
                return false;
            }
            else
            {
                return true;                
            }
        }

        /// <summary>
        /// Returns true only when every selected warehouse has at least one inventory row. The name
        /// of each warehouse without any is appended to the ref string for the caller's message.
        /// </summary>
        private bool IsHasDateInInventory(ref string noQtystockName)
        {
            for (int i = 0; i < _arrSelStockIDs.Length; i++)
            {
                int selectStockId = _arrSelStockIDs[i];
                string selectStockName = _arrSelStockNames[i];

                string strSql = " SELECT TOP 1 * FROM inventory WHERE stock_id = " + selectStockId;

                DataSet ds = Framework.ActiveRecord.ActiveRecordset.ExecuteDataSet(strSql);

                if (ds.Tables[0].Rows.Count == 0)
                {
                    noQtystockName += (selectStockName + Environment.NewLine);
                }
            }

            if (string.IsNullOrEmpty(noQtystockName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the current highest ICStockBill id once (0 when the table is empty) and stamps it
        /// as maxIOBillID on every header and entry made in this run. For each warehouse, it
        /// inserts a header and then, in a second batch, builds that header's entries. Dates come
        /// from the database's GetDate().
        /// </summary>
        private void InsertInvDateToTable()
        {
            int iParentID = 0;

            //获取ICStockBill最大内码 
            int iMaxIOBillID = 0;

            string strSQL;

            strSQL = "SELECT ISNULL(MAX(id),0) AS FMaxID FROM ICStockBill";

            try
            {
                DataSet dsMaxID = Framework.ActiveRecord.ActiveRecordset.ExecuteDataSet(strSQL);

                iMaxIOBillID = Convert.ToInt32(dsMaxID.Tables[0].Rows[0]["FMaxID"]);

                for (int iStockCount = 1; iStockCount <= _arrSelStockIDs.Length; iStockCount++)
                {
                    int iIC_Stock_id = _arrSelStockIDs[iStockCount - 1];
                    string strStockName = _arrSelStockNames[iStockCount - 1];

                    strSQL = "";

                    //insert into ICCheckBill
                    strSQL = strSQL + " INSERT INTO ICCheckBill " + Environment.NewLine;

                    strSQL = strSQL + " ([number],billNo,processName,FDate,PYFlag,PKFlag,[status],[type],tranType,FStatus,note,maxIOBillID,FClassType_id,children) " + Environment.NewLine;

                    // billNo is written as 0 here and replaced in the next batch. Single quotes in
                    // the warehouse name are doubled so the name stays one string literal.
                    strSQL = strSQL + " VALUES( '',"+iParentID+",'"+(strStockName ?? string.Empty).Replace("'", "''")+"', GetDate(),0,0,'OP','CHECK',1004,0,'',"+iMaxIOBillID+",200000302,0)" + Environment.NewLine;

                    int iTmpID = Framework.ActiveRecord.ActiveRecordset.ExecuteNonQuery(strSQL);

                    // The entry batch runs only when the header insert call returns a positive
                    // value.
                    if (iTmpID > 0)
                    {
                        strSQL = " DECLARE @ParentID INT " + Environment.NewLine;

                        // Treats the highest id in ICCheckBill as the header just inserted, and
                        // copies that id into its billNo.
                        strSQL = strSQL + " SELECT @ParentID = Max(id) FROM ICCheckBill " + Environment.NewLine;

                        strSQL = strSQL + " UPDATE ICCheckBill SET billNo = @ParentID WHERE [id] = @ParentID " + Environment.NewLine;

                        // SELECT INTO fails if the temp table already exists in the session, so
                        // any leftover copy is dropped first.
                        strSQL = strSQL + " IF OBJECT_ID('tempdb..#ICCheckBillEntry') IS NOT NULL " + Environment.NewLine;

                        strSQL = strSQL + " DROP TABLE #ICCheckBillEntry " + Environment.NewLine;
                        //insert into ICCheckBillEntry
                        strSQL = strSQL + " SELECT @ParentID AS parent_id, entryID = Identity (int,1,1), t.item_id,t.batchNo,t.stock_id,GetDate() AS backupDate,0 AS printFlag, " + Environment.NewLine;

                        strSQL = strSQL + " "+iMaxIOBillID+" AS maxIOBillID, t.KFPeriod,t.in_on," + Environment.NewLine;

                        strSQL = strSQL + " t.unit_id,SUM(ISNULL(qty,0)) AS qty,t.storeUnit_id,t1.coefficient AS storeCoefficient, SUM(ISNULL(auxQty,0)) AS auxQty, " + Environment.NewLine;

                        strSQL = strSQL + " t.secUnit_id,t2.secCoefficient AS secCoefficient, SUM(ISNULL(secQty,0)) AS secQty,ISNULL(t2.unitCost,0) AS unitCost,ISNULL(t2.storeUnitCost,0) AS storeUnitCost INTO #ICCheckBillEntry " + Environment.NewLine;

                        strSQL = strSQL + " FROM inventory t  " + Environment.NewLine;

                        strSQL = strSQL + " LEFT JOIN measureUnit t1 ON(t1.[id] = t.storeUnit_id) " + Environment.NewLine;

                        strSQL = strSQL + " LEFT JOIN item t2 ON(t2.[id] = t.item_id) " + Environment.NewLine;

                        strSQL = strSQL + " WHERE t.stock_id =  " + iIC_Stock_id + Environment.NewLine;

                        strSQL = strSQL + " GROUP BY t.item_id,t.batchNo,t.stock_id,t.KFPeriod,t.in_on,t.unit_id,t.storeUnit_id,t1.coefficient,t.secUnit_id,t2.secCoefficient,t2.unitCost,t2.storeUnitCost " + Environment.NewLine;

                        strSQL = strSQL + " ORDER BY t.item_id" + Environment.NewLine;

                        strSQL = strSQL + " INSERT INTO ICCheckBillEntry" + Environment.NewLine;

                        strSQL = strSQL + " (parent_id,entryID,item_id,batchNo,stock_id,backupDate,printFlag,maxIOBillID,KFPeriod,KFDate, " + Environment.NewLine;

                        strSQL = strSQL + " baseUnit_id,actQty,storeUnit_id,storeCoefficient, actAuxQty,secUnit_id,secCoefficient, actSecQty,unitCost,storeUnitCost) " + Environment.NewLine;

                        // SELECT * maps by position, so the temp table's column order must match
                        // the insert list: in_on goes to KFDate, unit_id to baseUnit_id, and qty,
                        // auxQty and secQty to actQty, actAuxQty and actSecQty. Reordering either
                        // list shifts every later column.
                        strSQL = strSQL + " SELECT * FROM #ICCheckBillEntry Order By entryID " + Environment.NewLine;

                        strSQL = strSQL + " DROP TABLE #ICCheckBillEntry " + Environment.NewLine;

                        Framework.ActiveRecord.ActiveRecordset.ExecuteNonQuery(strSQL);
                    }
                }

                Framework.Kernel.MessageService.ShowMessage("仓库备份已完成，请按确定返回!");
            }
            catch (Exception exp)
            {
                // An exception stops the loop at the failing warehouse, and the completion message
                // is then not shown.
                Framework.Kernel.InformationService.Show(exp.Message, MessageType.Info);                
            }
        }

        /// <summary>
        /// Makes two passes over the data rows: the first counts checked rows to size the arrays
        /// exactly, and the second fills them. It returns false with no selection and leaves the
        /// arrays as they were. The cast expects a bool in column 1, as the bit column supplies.
        /// Names are built as code(name), so code A01 with name Main gives "A01(Main)".
        /// </summary>
        private bool GetSelectStockIDs()
        {
            int selectStockCounter = 0;
            for (int i = 1; i < this.c1FlexGrid1.Rows.Count; i++)
            {
                bool isChecked = (bool)this.c1FlexGrid1[i, 1];
                
                if (isChecked)
                {
                    selectStockCounter = selectStockCounter + 1;
                }                
            }

            if (selectStockCounter == 0)
            {
                return false;
            }

            _arrSelStockIDs = new int[selectStockCounter];
            _arrSelStockNames = new string[selectStockCounter];
            int index = 0;
            for (int i = 1; i < this.c1FlexGrid1.Rows.Count; i++)
            {
                bool isChecked = (bool)this.c1FlexGrid1[i, 1];

                if (isChecked)
                {
                    _arrSelStockIDs[index] = Convert.ToInt32(this.c1FlexGrid1[i, 2]);
                    _arrSelStockNames[index] = this.c1FlexGrid1[i, 3].ToString() + "(" + this.c1FlexGrid1[i, 4].ToString() + ")";
                    _strSelStockIDs = _strSelStockIDs + ((string)(this.c1FlexGrid1[i, 2].ToString()));
                    index = index + 1;
                }
            }

            return true;
        }

        /// <summary>
        /// Closes the form without running any check or insert.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only on an explicit dispose, before the base
            // Form disposes the window and the grid.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelCheckStockForm));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageStock = new System.Windows.Forms.TabPage();
            this.c1FlexGrid1 = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.rdbtnSpecDate = new System.Windows.Forms.RadioButton();
            this.rdbtnCurrentDate = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabPageStock.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageStock);
            this.tabControl.Location = new System.Drawing.Point(10, 38);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(475, 354);
            this.tabControl.TabIndex = 5;
            // 
            // tabPageStock
            // 
            this.tabPageStock.Controls.Add(this.c1FlexGrid1);
            this.tabPageStock.Location = new System.Drawing.Point(4, 24);
            this.tabPageStock.Name = "tabPageStock";
            this.tabPageStock.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStock.Size = new System.Drawing.Size(467, 326);
            this.tabPageStock.TabIndex = 0;
            this.tabPageStock.Text = "仓库";
            this.tabPageStock.UseVisualStyleBackColor = true;
            // 
            // c1FlexGrid1
            // 
            this.c1FlexGrid1.ColumnInfo = "5,1,0,0,0,90,Columns:0{Width:42;}\t1{Width:49;}\t2{Width:103;Visible:False;}\t3{Wid" +
                "th:131;}\t4{Width:214;}\t";
            this.c1FlexGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGrid1.Location = new System.Drawing.Point(3, 3);
            this.c1FlexGrid1.Name = "c1FlexGrid1";
            this.c1FlexGrid1.Rows.DefaultSize = 18;
            this.c1FlexGrid1.Size = new System.Drawing.Size(461, 320);
            this.c1FlexGrid1.StyleInfo = resources.GetString("c1FlexGrid1.StyleInfo");
            this.c1FlexGrid1.TabIndex = 0;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Enabled = false;
            this.dateTimePicker1.Location = new System.Drawing.Point(304, 10);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(181, 21);
            this.dateTimePicker1.TabIndex = 10;
            // 
            // rdbtnSpecDate
            // 
            this.rdbtnSpecDate.AutoSize = true;
            this.rdbtnSpecDate.Enabled = false;
            this.rdbtnSpecDate.Location = new System.Drawing.Point(211, 12);
            this.rdbtnSpecDate.Name = "rdbtnSpecDate";
            this.rdbtnSpecDate.Size = new System.Drawing.Size(76, 19);
            this.rdbtnSpecDate.TabIndex = 9;
            this.rdbtnSpecDate.Text = "截止日期:";
            this.rdbtnSpecDate.UseVisualStyleBackColor = true;
            // 
            // rdbtnCurrentDate
            // 
            this.rdbtnCurrentDate.AutoSize = true;
            this.rdbtnCurrentDate.Checked = true;
            this.rdbtnCurrentDate.Location = new System.Drawing.Point(118, 13);
            this.rdbtnCurrentDate.Name = "rdbtnCurrentDate";
            this.rdbtnCurrentDate.Size = new System.Drawing.Size(73, 19);
            this.rdbtnCurrentDate.TabIndex = 8;
            this.rdbtnCurrentDate.TabStop = true;
            this.rdbtnCurrentDate.Text = "即时库存";
            this.rdbtnCurrentDate.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 15);
            this.label1.TabIndex = 11;
            this.label1.Text = "备份日期:";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(304, 398);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 28);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(402, 398);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(80, 28);
            this.btnExit.TabIndex = 13;
            this.btnExit.Text = "退出(&E)";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // SelCheckStockForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 436);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.rdbtnSpecDate);
            this.Controls.Add(this.rdbtnCurrentDate);
            this.Controls.Add(this.tabControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "SelCheckStockForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "备份仓库数据";
            this.Load += new System.EventHandler(this.SelCheckStockForm_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageStock.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
