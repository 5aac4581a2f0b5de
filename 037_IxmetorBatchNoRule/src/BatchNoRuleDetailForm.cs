/*
 * Dialog for editing one item group's rows in batchNoRule. Each row is a level with a batchNoProp
 * property, a format, a length and a basis flag. The constructor binds the property list and loads
 * the group's rows into a DataTable that becomes the grid's data source; when the group has no
 * rows, one unbound starting row is kept instead. It then sets the level spinner to the row count.
 * Stepping the spinner adds or removes the last row, through the DataTable when bound and through
 * the grid when not. OK validates every row, then replaces the group's rules in one SQL batch.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;
using Framework.ActiveRecord;


namespace Ixmetor.BatchNoRule
{
public class BatchNoRuleDetailForm : Form
{
    /// <summary>
    /// Spinner value before the latest change; ValueChanged compares the new value with it to tell
    /// a step up from a step down, then stores the new one. Starts at 1, the spinner's initial
    /// value.
    /// </summary>
    private int _iLevelNums = 1;
    /// <summary>
    /// Item group whose rules are loaded and replaced; stays 0 when only the parameterless
    /// constructor runs.
    /// </summary>
    private int _iItemGroupID = 0;
    /// <summary>
    /// Rule rows loaded for the group and used as the grid's data source; stays null when the group
    /// has none, and then rows are added to and removed from the grid directly.
    /// </summary>
    DataTable _dtRuleDetail = null;
    private System.ComponentModel.IContainer components = null;

    #region 构造函数

    /// <summary>
    /// Leaves an unbound grid with one row at level 1 and the spinner at 1, so _iLevelNums and the
    /// row count agree from the start.
    /// </summary>
    public BatchNoRuleDetailForm() 
	{
	    InitializeComponent();
        BindSrcPropNameDataSource();

        // Gives a group without rules a single starting level; RowsAdded numbers it 1. Added after the
        // properties are bound: Mono gives a column's data source only to the cells made after it.
        dgvRuleDetail.Rows.Add();
	}

    /// <summary>
    /// Trace for a group with 3 stored rules: the grid binds to the 3-row table, and setting the
    /// spinner from 1 to 3 fires ValueChanged. That handler sees 3 &gt; 1 and appends a fourth row,
    /// and the removal that follows takes it back off, leaving 3 rows and _iLevelNums at 3. With 1
    /// or no stored rule the value stays 1, no event fires, and the removal does nothing because it
    /// needs more than one table row.
    /// </summary>
    public BatchNoRuleDetailForm(int iItemGroupID, string strItemGroupName)
        : this()
    {
        _iItemGroupID = iItemGroupID;
        txtItemGroupName.Text = strItemGroupName;

        InitRuleDetailGrid();
        // The spinner's range is 1 to 8, so the stored row count has to lie in that range.
        nudLevelNums.Value = dgvRuleDetail.Rows.Count;
        RemoveLastRowFromRuleDetailGrid();
    }

    #endregion

    #region 私有方法

    /// <summary>
    /// The aliases match the columns' DataPropertyName values, so binding fills the level, the
    /// property combo (through FPropID), format, length and basis. The grid is bound only when at
    /// least one row comes back; otherwise it keeps its unbound starting row and _dtRuleDetail
    /// stays null.
    /// </summary>
    private void InitRuleDetailGrid()
    {
        string strSql = "";
        strSql += " SELECT levelNo as FLevelNo,batchNoProp_id as FPropID,format as FFormat,length as FLength,serialNoBasis as FSerialNoBasis ";
        strSql += " FROM batchNoRule WHERE itemGroup_id = " + _iItemGroupID + System.Environment.NewLine;

        DataSet dsRuleDetail = ActiveRecordset.ExecuteDataSet(strSql);
        if (dsRuleDetail != null && dsRuleDetail.Tables[0] != null && dsRuleDetail.Tables[0].Rows.Count > 0)
        {
            _dtRuleDetail = dsRuleDetail.Tables[0];
            dgvRuleDetail.DataSource = _dtRuleDetail;
        }
    }

    /// <summary>
    /// Makes every batchNoProp row a choice of the property column, showing propName and storing
    /// id. If the query throws, an error box is shown and the column has no choices.
    /// </summary>
    private void BindSrcPropNameDataSource()
    {
        try
        {
            string strSql = " select id,propName from batchNoProp ";
            DataSet dsSrcPropName = ActiveRecordset.ExecuteDataSet(strSql);
            if (dsSrcPropName != null)
            {
                FPropName.DataSource = dsSrcPropName.Tables[0];
                FPropName.DisplayMember = "propName";
                FPropName.ValueMember = "id";
                // Made now: Mono makes it when the cell's editor first takes this data source, and the grid, rebinding, ends that edit.
                dgvRuleDetail.BindingContext = BindingContext;
            }
        }
        catch (Exception exp)
        {
            MessageService.ShowError(exp.Message);
        }
    }

    /// <summary>
    /// Keeps the row count equal to the spinner. The spinner is read-only with the default step of
    /// 1, so each arrow click is one step: a value above _iLevelNums adds one row, and any other
    /// value removes the last one.
    /// </summary>
    private void numericUpDown1_ValueChanged(object sender, EventArgs e)
    {
        // The value is a whole number, so its text, such as "3", parses as an int.
        int iNewRows = int.Parse(nudLevelNums.Value.ToString());
        // Rows.Add is not allowed on a data-bound DataGridView, so a bound grid gets its rows
        // through the DataTable.
        if (_dtRuleDetail != null && _dtRuleDetail.Rows.Count > 0)
        {
            if (iNewRows > _iLevelNums)
            {
                // 新添加了一行
                AddOneNewRowToRuleDetailGrid();
            }
            else
            {
                // Keeps at least one table row: with one row left, nothing is removed.
                RemoveLastRowFromRuleDetailGrid();
            }
        }
        else
        {
            if (iNewRows > _iLevelNums)
            {
                // The new row's level is set by dgvRuleDetail_RowsAdded.
                dgvRuleDetail.Rows.Add();
            }
            else
            {
                // The spinner's minimum of 1 means this runs only when there are 2 or more rows,
                // so one row remains.
                dgvRuleDetail.Rows.Remove(dgvRuleDetail.Rows[(dgvRuleDetail.Rows.Count - 1)]);
            }
        }
        
        // Recorded last, so the next event compares with this value.
        _iLevelNums = iNewRows;
    }

    /// <summary>
    /// FLevelNo is the new row's level: with 3 rows it is 4. Mono's grid raises no RowsAdded for
    /// rows of its data source, so the level is not left to that handler.
    /// </summary>
    private void AddOneNewRowToRuleDetailGrid()
    {
        DataRow drNewRule = _dtRuleDetail.NewRow();
        drNewRule["FLevelNo"] = dgvRuleDetail.Rows.Count + 1;
        // Defaults: property id 1, empty format, length 1 and not the basis, so a new row passes
        // the length check.
        drNewRule["FPropID"] = 1;
        drNewRule["FFormat"] = "";
        drNewRule["FLength"] = 1;
        drNewRule["FSerialNoBasis"] = 0;
        // Adding to the bound table makes the grid show the row at the end.
        _dtRuleDetail.Rows.Add(drNewRule);
    }

    private void RemoveLastRowFromRuleDetailGrid()
    {
        if (_dtRuleDetail != null && _dtRuleDetail.Rows.Count > 1)
        {
            // 删除了最后一行
            _dtRuleDetail.Rows.Remove(_dtRuleDetail.Rows[(_dtRuleDetail.Rows.Count - 1)]);
        }
    }

    /// <summary>
    /// Numbers the last grid row with the row count; for example, the third row gets 3. It handles
    /// unbound additions one row at a time and writes the last row, not e.RowIndex.
    /// </summary>
    private void dgvRuleDetail_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
        int iRowCount = dgvRuleDetail.Rows.Count;
        int iaddtedRowCount = e.RowCount;

        dgvRuleDetail.Rows[iRowCount - 1].Cells["FLevelNo"].Value = iRowCount;
    }

    /// <summary>
    /// Saves only when validation passes; otherwise the warning has already been shown and the
    /// dialog stays open.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
        // 首先判断页面输入的数据是否符合后台规则
        if (IsPassCheckInputData())
        {
            string strSql = "";
            // 先删除这个物料组对应的批号规则
            strSql = "";
            // The delete and all inserts go to the database as one batch in a single
            // ExecuteNonQuery call, so the saved rules become the grid rows in grid order.
            strSql += " DELETE FROM batchNoRule WHERE itemGroup_id = " + this._iItemGroupID + System.Environment.NewLine;
            for (int i = 0; i < dgvRuleDetail.Rows.Count; i++)
            {
                int iLevelNo = int.Parse(dgvRuleDetail.Rows[i].Cells["FLevelNo"].Value.ToString());
                // The property cell holds the batchNoProp id (the combo's ValueMember), not the
                // shown name.
                int iPropName = int.Parse(dgvRuleDetail.Rows[i].Cells["FPropName"].Value.ToString());
                string strFormat = dgvRuleDetail.Rows[i].Cells["FFormat"].Value == null ? "" : dgvRuleDetail.Rows[i].Cells["FFormat"].Value.ToString();
                int iLength = int.Parse(dgvRuleDetail.Rows[i].Cells["FLength"].Value.ToString());
                // An empty basis cell counts as 0; a stored 1 or a ticked "1" parses as 1.
                int iSerialNoBasis = dgvRuleDetail.Rows[i].Cells["FSerialNoBasis"].Value == null ? 0 : int.Parse(dgvRuleDetail.Rows[i].Cells["FSerialNoBasis"].Value.ToString());

                strSql += " INSERT INTO batchNoRule(levelNo,itemGroup_id,batchNoProp_id,format,length,serialNoBasis) ";
                // Single quotes are doubled for the SQL literal: a format of a'b is written as
                // 'a''b'.
                strSql += " VALUES(" + iLevelNo + "," + _iItemGroupID + "," + iPropName + ",'" + strFormat.Replace("'", "''") + "'," + iLength + "," + iSerialNoBasis + ") " + System.Environment.NewLine;
            }

            int irow = ActiveRecordset.ExecuteNonQuery(strSql);
            // OK tells BatchNoRuleMainForm to reload its grid for the group.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
       
        
      
    }

    /// <summary>
    /// Gathers every problem into one warning. Each row needs a property and a length of digits
    /// above 0. Properties above 6 cannot be the basis, and property 8 needs a format. Some row
    /// must use property 7, and exactly one row must be the basis.
    /// </summary>
    private bool IsPassCheckInputData()
    {
        // Set when some row uses property 7.
        bool bHasSerialNo = false;
        int iSerialNoBasisCount = 0;
        // Collects one line per problem, so all of them are shown in a single warning.
        string strMessShow = string.Empty;

        for (int i = 0; i < dgvRuleDetail.Rows.Count; i++)
        {
            // One-based row number used in messages.
            int iRow = i + 1;
            int iSerialNoBasis = dgvRuleDetail.Rows[i].Cells["FSerialNoBasis"].Value == null ? 0 : int.Parse(dgvRuleDetail.Rows[i].Cells["FSerialNoBasis"].Value.ToString());
            // The property value is the id as text, so the checks below compare against "7" and
            // "8".
            string strPropName = dgvRuleDetail.Rows[i].Cells["FPropName"].Value == null ? "" : dgvRuleDetail.Rows[i].Cells["FPropName"].Value.ToString();
            if (string.IsNullOrEmpty(strPropName))
            {
                strMessShow += "第" + iRow + "行【属性】列的值不能为空！" + System.Environment.NewLine;
            }
            else if(int.Parse(strPropName) > 6 && iSerialNoBasis == 1)
            {
                  strMessShow += "第" + iRow + "行【属性】列为“流水号/自定义”时,不能指定它为流水号的依据！" + System.Environment.NewLine;
            }

            string strFormat = dgvRuleDetail.Rows[i].Cells["FFormat"].Value == null ? "" : dgvRuleDetail.Rows[i].Cells["FFormat"].Value.ToString();
            if (strPropName == "8" && string.IsNullOrEmpty(strFormat))
            {
                strMessShow += "第" + iRow + "行【属性】列为“自定义”时,【格式】列的值不能为空！" + System.Environment.NewLine;
            }

            // Length is checked in order: empty, then digits only, then zero. For example, "05"
            // passes, "-1" or "1.5" gets the integers-only message, and "0" gets the above-zero
            // message.
            string strLength = dgvRuleDetail.Rows[i].Cells["FLength"].Value == null ? "" : dgvRuleDetail.Rows[i].Cells["FLength"].Value.ToString();
            if (string.IsNullOrEmpty(strLength))
            {
                strMessShow += "第" + iRow + "行【长度】列的值不能为空！" + System.Environment.NewLine;
            }
            else if (!IsNumeric(strLength))
            {
                strMessShow += "第" + iRow + "行【长度】列的值只能是整数！" + System.Environment.NewLine;
            }
            else if (int.Parse(strLength) == 0)
            {
                strMessShow += "第" + iRow + "行【长度】列的值必须大于0！" + System.Environment.NewLine;
            }


            if (strPropName == "7")
            {
                bHasSerialNo = true;
            }

            if (iSerialNoBasis == 1)
            {
                iSerialNoBasisCount ++;
            }
        }

        if (!bHasSerialNo)
        {
            strMessShow += "应该添加一个流水号的属性,并指定其长度！" + System.Environment.NewLine;
        }

        // Counts ticks across all rows: none and more than one each get their own message.
        if (iSerialNoBasisCount == 0)
        {
            strMessShow += "应该选择一个属性为“流水号依据”！" + System.Environment.NewLine;
        }
        else if (iSerialNoBasisCount > 1)
        {
            strMessShow += "只能选择一个属性为“流水号依据”！" + System.Environment.NewLine;
        }

        // Valid only when no message was collected.
        if (string.IsNullOrEmpty(strMessShow))
        {
            return true;
        }
        else
        {
            MessageService.ShowWarning(strMessShow);
            return false;
        }
    }

    /// <summary>
    /// True when every character is an ASCII digit and the whole string fits an int: "42" is true,
    /// "4a" is false, and "99999999999" is false because TryParse overflows. An empty string
    /// returns true, which is why the caller tests for empty first.
    /// </summary>
    public bool IsNumeric(string strVal)
    {
        for (int i = 0; i < strVal.Length; i++)
        {
            if (strVal[i] < '0' || strVal[i] > '9')
            {
                return false;
            }
        }
        int iVal;
        return strVal.Length == 0 || int.TryParse(strVal, out iVal);
    }

    /// <summary>
    /// Only closes; the button's DialogResult is Cancel, so the main form does not reload.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    #endregion
    
    #region 重写的Form方法

        /// <summary>
        /// Disposes the designer container when disposing, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
		}

    #endregion

    #region Windows Form 设计器生成的代码


        /// <summary>
        /// Builds the dialog's controls. The property and basis columns use PropNameCell and
        /// SerialNoBasisCell as cell templates, the read-only spinner is limited to 1..8, the
        /// property column binds to FPropID, and the basis column maps ticked and cleared to "1"
        /// and "0".
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.txtItemGroupName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nudLevelNums = new System.Windows.Forms.NumericUpDown();
            this.dgvRuleDetail = new System.Windows.Forms.DataGridView();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.FLevelNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FPropName = new System.Windows.Forms.DataGridViewComboBoxColumn() { CellTemplate = new PropNameCell() };
            this.FFormat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FSerialNoBasis = new System.Windows.Forms.DataGridViewCheckBoxColumn() { CellTemplate = new SerialNoBasisCell() };
            ((System.ComponentModel.ISupportInitialize)(this.nudLevelNums)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRuleDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "物料组:";
            // 
            // txtItemGroupName
            // 
            this.txtItemGroupName.BackColor = System.Drawing.Color.Ivory;
            this.txtItemGroupName.Enabled = false;
            this.txtItemGroupName.Location = new System.Drawing.Point(68, 22);
            this.txtItemGroupName.Name = "txtItemGroupName";
            this.txtItemGroupName.Size = new System.Drawing.Size(281, 21);
            this.txtItemGroupName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(366, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "编码级次:";
            // 
            // nudLevelNums
            // 
            this.nudLevelNums.Location = new System.Drawing.Point(431, 23);
            this.nudLevelNums.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nudLevelNums.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLevelNums.Name = "nudLevelNums";
            this.nudLevelNums.ReadOnly = true;
            this.nudLevelNums.Size = new System.Drawing.Size(89, 21);
            this.nudLevelNums.TabIndex = 3;
            this.nudLevelNums.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLevelNums.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // dgvRuleDetail
            // 
            this.dgvRuleDetail.AllowUserToAddRows = false;
            this.dgvRuleDetail.AllowUserToDeleteRows = false;
            this.dgvRuleDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRuleDetail.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FLevelNo,
            this.FPropName,
            this.FFormat,
            this.FLength,
            this.FSerialNoBasis});
            this.dgvRuleDetail.Location = new System.Drawing.Point(17, 59);
            this.dgvRuleDetail.Name = "dgvRuleDetail";
            this.dgvRuleDetail.RowTemplate.Height = 23;
            this.dgvRuleDetail.Size = new System.Drawing.Size(503, 281);
            this.dgvRuleDetail.TabIndex = 4;
            this.dgvRuleDetail.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvRuleDetail_RowsAdded);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(366, 353);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(74, 26);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(446, 353);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 26);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FLevelNo
            // 
            this.FLevelNo.DataPropertyName = "FLevelNo";
            this.FLevelNo.HeaderText = "级次";
            this.FLevelNo.Name = "FLevelNo";
            this.FLevelNo.ReadOnly = true;
            this.FLevelNo.Width = 60;
            // 
            // FPropName
            // 
            this.FPropName.DataPropertyName = "FPropID";
            this.FPropName.HeaderText = "属性";
            this.FPropName.Name = "FPropName";
            this.FPropName.Width = 130;
            // 
            // FFormat
            // 
            this.FFormat.DataPropertyName = "FFormat";
            this.FFormat.HeaderText = "格式";
            this.FFormat.Name = "FFormat";
            // 
            // FLength
            // 
            this.FLength.DataPropertyName = "FLength";
            dataGridViewCellStyle1.Format = "N0";
            dataGridViewCellStyle1.NullValue = null;
            this.FLength.DefaultCellStyle = dataGridViewCellStyle1;
            this.FLength.HeaderText = "长度";
            this.FLength.Name = "FLength";
            this.FLength.Width = 60;
            // 
            // FSerialNoBasis
            // 
            this.FSerialNoBasis.DataPropertyName = "FSerialNoBasis";
            this.FSerialNoBasis.FalseValue = "0";
            this.FSerialNoBasis.HeaderText = "流水号依据";
            this.FSerialNoBasis.IndeterminateValue = "0";
            this.FSerialNoBasis.Name = "FSerialNoBasis";
            this.FSerialNoBasis.TrueValue = "1";
            // 
            // BatchNoRuleDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 391);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvRuleDetail);
            this.Controls.Add(this.nudLevelNums);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtItemGroupName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BatchNoRuleDetailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "批号规则设置";
            ((System.ComponentModel.ISupportInitialize)(this.nudLevelNums)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRuleDetail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private Label label1;
        private TextBox txtItemGroupName;
        private Label label2;
        private NumericUpDown nudLevelNums;
        private DataGridView dgvRuleDetail;
        private Button btnOK;
        private Button btnCancel;
        private DataGridViewTextBoxColumn FLevelNo;
        private DataGridViewComboBoxColumn FPropName;
        private DataGridViewTextBoxColumn FFormat;
        private DataGridViewTextBoxColumn FLength;
        private DataGridViewCheckBoxColumn FSerialNoBasis;
	
    #endregion

    /// <summary>
    /// Shows a property id as its name and takes a picked name back as its id, through the column's
    /// data source (Mono's combo cell does neither: it shows the id and refuses the name, and on a grid
    /// with no data source it drops its editor as it opens).
    /// </summary>
    private class PropNameCell : DataGridViewComboBoxCell
    {
        /// <summary>
        /// Finds the first row of the column's DataTable whose member column has the same text as
        /// value, so an int 7 matches a stored id of any numeric type. Returns null when there is
        /// no owning column, no DataTable source, no value, or no match.
        /// </summary>
        private DataRow Find(string member, object value)
        {
            DataGridViewComboBoxColumn column = (DataGridViewComboBoxColumn)OwningColumn;
            DataTable table = column == null ? null : column.DataSource as DataTable;
            return table == null || value == null ? null : table.Rows.Cast<DataRow>().FirstOrDefault(r => r[member].ToString() == value.ToString());
        }

        /// <summary>
        /// Turns an id into its name for display; an id not in the list falls back to the base
        /// formatting.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            DataRow row = Find("id", value);
            return row != null ? row["propName"] : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>
        /// Turns a picked name back into its id; unknown text goes to the base parser.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            DataRow row = Find("propName", formattedValue);
            return row != null ? row["id"] : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
    }

    /// <summary>
    /// Shows a value equal to the column's TrueValue (a stored 1) as ticked and stores a tick as TrueValue
    /// ("1") and a cleared box as FalseValue ("0"), as .NET's check cell does (Mono's ticks and toggles
    /// only a bool value, and stores the box's True/False).
    /// </summary>
    private class SerialNoBasisCell : DataGridViewCheckBoxCell
    {
        /// <summary>
        /// While the editor holds a changed value, reads its bool; otherwise a stored 1 and
        /// TrueValue "1" compare equal as text.
        /// </summary>
        private bool Ticked(object value)
        {
            return EditingCellValueChanged ? true.Equals(EditingCellFormattedValue) : Convert.ToString(value) == Convert.ToString(TrueValue);
        }

        /// <summary>
        /// Seeds the editor with the stored tick and marks it changed, so Ticked reads the editor's
        /// bool from then on.
        /// </summary>
        public override void PrepareEditingCellForEdit(bool selectAll)
        {
            EditingCellFormattedValue = Ticked(Value);
            EditingCellValueChanged = true;
        }

        /// <summary>
        /// The base draws everything except the check mark, which is drawn as a 13-pixel box
        /// centred in the cell; for example, at X+43, Y+5 in a 100 by 23 cell.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            if ((paintParts & DataGridViewPaintParts.ContentForeground) != 0)
                CheckBoxRenderer.DrawCheckBox(graphics, new Point(cellBounds.X + (cellBounds.Width - 13) / 2, cellBounds.Y + (cellBounds.Height - 13) / 2),
                    Ticked(value) ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
        }

        /// <summary>
        /// A bool from the box becomes TrueValue or FalseValue, "1" or "0"; other values go to the
        /// base parser.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            return formattedValue is bool ? ((bool)formattedValue ? TrueValue : FalseValue) : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
    }

}

}
