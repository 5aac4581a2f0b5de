/*
 * A WinForms dialog that sets one column to one value across a set of rows chosen by id. The
 * constructor reads the fields of a table that allow batch edit into four dictionaries keyed by
 * the field's description, and fills the field combo from them. Choosing a field decides which
 * editor is shown: the yes/no combo, a typed text box, or the text box plus a pick list loaded by
 * lookup type. btnOK_Click then builds the value, asks for confirmation and runs an UPDATE with
 * WHERE [id] IN on the chosen ids; for itemGroup_id it first rewrites fullNumber and fullName.
 */
namespace Framework.Rails.Gui
{
    using Framework.ActiveRecord;
    using Framework.Kernel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class BasicDataBatchModifyForm : Form
    {
        private ColumnHeader colHeadNumber;
        private ColumnHeader colHeaderID;
        private ColumnHeader colHeaderName;
        private IContainer components = null;
        private ComboBox comboYesNo;
        /// <summary>
        /// Maps each field description shown in the combo to its column name; the same description
        /// keys _dicLookupType, _dicSubMesType and _dicFieldType, and InitFieldComboBox fills all
        /// four together.
        /// </summary>
        private Dictionary<string, string> _dicFieldName = new Dictionary<string, string>();
        /// <summary>
        /// FLookupID per description; a value above zero makes the field a pick-list field, and
        /// InitSelValListView uses it to choose the query.
        /// </summary>
        private Dictionary<string, int> _dicLookupType = new Dictionary<string, int>();
        /// <summary>
        /// FSubMesTypeID per description; a value above zero also makes a pick-list field, read
        /// from subMessage when the lookup type gives no query.
        /// </summary>
        private Dictionary<string, int> _dicSubMesType = new Dictionary<string, int>();
        private Dictionary<string, string> _dicFieldType = new Dictionary<string, string>();
        private string _baseDataName = string.Empty;
        /// <summary>
        /// Set by cmbBoxFieldList_SelectedIndexChanged; when true, btnOK_Click takes the value from
        /// comboYesNo instead of the text box.
        /// </summary>
        private bool _bIsYesNoFieldType = false;
        /// <summary>
        /// Only used to filter itemGroup rows in the lookup type 12 query.
        /// </summary>
        private int _iClassTypeID = 0;
        private string _sFieldDesc = string.Empty;
        private string _sFieldName = string.Empty;
        /// <summary>
        /// Value written by the UPDATE: an id set by a pick-list selection, "1" or "0" for yes/no
        /// fields, or the text box text.
        /// </summary>
        private string _sFieldNewVal = string.Empty;
        private string _sFieldType = string.Empty;
        private string _tableName = string.Empty;
        /// <summary>
        /// Ids of the rows to update; the constructor keeps the caller's list itself, not a copy.
        /// </summary>
        private List<int> _selItemIds = new List<int>();
        private Button btnCancel;
        private Button btnOK;
        private ComboBox cmbBoxFieldList;
        private GroupBox groupBox1;
        private Label label1;
        private Label label3;
        private TextBox txtBoxNewVal;
        private System.Windows.Forms.ListView listViewSelVal;
        /// <summary>
        /// Builds the controls and icon only; the field list stays empty until InitFieldComboBox is
        /// called.
        /// </summary>
        public BasicDataBatchModifyForm()
        {
            this.InitializeComponent();
            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
        }

        /// <summary>
        /// InitFieldComboBox takes the table name as a parameter, so it can run before _tableName
        /// is assigned.
        /// </summary>
        public BasicDataBatchModifyForm(string strBaseDataName, string strTableName, int iClassTypeID, List<int> iListIDs)
            : this()
        {
            this.InitFieldComboBox(strTableName);
            this.Text = strBaseDataName + " 批量修改";
            this._baseDataName = strBaseDataName;
            this._tableName = strTableName;
            this._iClassTypeID = iClassTypeID;
            this._selItemIds = iListIDs;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; null gives an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// btnCancel is also the form's CancelButton, so pressing Escape runs this handler too.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
            base.DialogResult = DialogResult.Cancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string sql = string.Empty;
            string _itemIDValue = string.Empty;
            // Joins the ids into a comma list for the IN clause: one id is used as is, and for 5,
            // 8, 13 the loop gives "5,", then "5,8,", then "5,8,13"; only the last id has no
            // trailing comma.
            if (this._selItemIds.Count == 1)
            {
                _itemIDValue = this._selItemIds[0].ToString();
            }
            else
            {
                for (int i = 0; i < this._selItemIds.Count; i++)
                {
                    if (i == 0)
                    {
                        _itemIDValue = this._selItemIds[i].ToString() + ",";
                    }
                    else if ((i > 0) && (i < (this._selItemIds.Count - 1)))
                    {
                        _itemIDValue = _itemIDValue + this._selItemIds[i].ToString() + ",";
                    }
                    else if (i == (this._selItemIds.Count - 1))
                    {
                        _itemIDValue = _itemIDValue + this._selItemIds[i].ToString();
                    }
                }
            }
            // The field description is read again from the combo here rather than relying on
            // _sFieldDesc from the selection handler.
            this._sFieldDesc = this.cmbBoxFieldList.Text;
            if (string.IsNullOrEmpty(this._sFieldDesc))
            {
                MessageService.ShowMessage("请选择要修改的字段！");
                this.cmbBoxFieldList.Focus();
            }
            else
            {
                // Combo text typed rather than picked from the list is rejected before the
                // lookup.
                if (!this._dicFieldName.ContainsKey(this._sFieldDesc))
                {
                    MessageService.ShowMessage("请选择要修改的字段！");
                    this.cmbBoxFieldList.Focus();
                    return;
                }
                this._sFieldName = this._dicFieldName[this._sFieldDesc];
                this._sFieldType = this._dicFieldType[this._sFieldDesc];
                if (this._bIsYesNoFieldType)
                {
                    // Stores "1" only when the combo text is its first item 是, and "0" for
                    // anything else.
                    this._sFieldNewVal = (this.comboYesNo.Text == "是") ? "1" : "0";
                }
                else
                {
                    bool bl = this.IsVailedFieldNewVal();
                    if (!bl)
                    {
                        return;
                    }
                    // For a pick-list field whose list selection already set an id, that id is
                    // kept; if nothing was picked, or the field has no lookup or subMessage type,
                    // the text box text is written.
                    if ((this._sFieldNewVal == string.Empty) || ((this._dicLookupType[this._sFieldDesc] <= 0) && (this._dicSubMesType[this._sFieldDesc] <= 0)))
                    {
                        this._sFieldNewVal = this.txtBoxNewVal.Text;
                    }
                }
                try
                {
                    // The value always goes in as a quoted string literal, even for int, numeric
                    // and bit columns.
                    sql = "UPDATE " + this._tableName + " SET " + this._sFieldName + " = '" + EscapeSql(this._sFieldNewVal) + "' WHERE [id] IN (" + _itemIDValue + ")";
                    string strFullNumSql = "";
                    string _parentFullNum = "";
                    string _parentFullDesc = "";
                    // Changing the item group also needs the new group's number and full name,
                    // read here before the confirmation prompt; strFullNumSql stays empty for
                    // every other field and serves as the flag checked below.
                    if (this._sFieldName.ToUpper() == "ITEMGROUP_ID")
                    {
                        strFullNumSql = " select isnull(number,'') as FGroupFullNumber,isnull(fullName,'') as FGroupFullName from itemGroup where id = '" + EscapeSql(this._sFieldNewVal) + "' ";
                        DataSet _movDataSet = ActiveRecordset.ExecuteDataSet(strFullNumSql);
                        if (_movDataSet != null)
                        {
                            if (_movDataSet.Tables[0].Rows.Count > 0)
                            {
                                _parentFullNum = _movDataSet.Tables[0].Rows[0]["FGroupFullNumber"].ToString();
                                _parentFullDesc = _movDataSet.Tables[0].Rows[0]["FGroupFullName"].ToString();
                            }
                        }
                    }

                    // Nothing is written unless the user confirms; the fullNumber/fullName update
                    // runs before the main UPDATE.
                    if (MessageService.AskQuestion("确定是否批量修改所选中的" + this._baseDataName + "?"))
                    {
                        if (!string.IsNullOrEmpty(strFullNumSql))
                        {
                            // E.g. a group with number 01 and full name A gives each row
                            // fullNumber '01.' + number and fullName 'A_' + name.
                            string strFullNameSql = "UPDATE " + this._tableName + " SET fullNumber = '" + EscapeSql(_parentFullNum) + ".' + number,fullName = '" + EscapeSql(_parentFullDesc) + "_' + [name]  WHERE [id] IN (" + _itemIDValue + ")";
                            ActiveRecordset.ExecuteNonQuery(strFullNameSql);
                        }

                        // Success is judged by the main UPDATE alone; setting DialogResult on a
                        // modal form closes it, while zero affected rows leave the form open
                        // without a message.
                        int _result = ActiveRecordset.ExecuteNonQuery(sql);
                        if (_result > 0)
                        {
                            MessageService.ShowMessage("全部数据修改成功！");
                            base.DialogResult = DialogResult.OK;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the lookup query or either update are shown and the dialog stays
                    // open.
                    InformationService.Show(ex.Message, MessageType.Error);
                }
            }
        }

        /// <summary>
        /// Runs when a field is picked: clears any id chosen for the previous field, decides
        /// whether the field is yes/no, and resets the text box with a default that fits the column
        /// type.
        /// </summary>
        private void cmbBoxFieldList_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._sFieldNewVal = string.Empty;
            this._sFieldDesc = this.cmbBoxFieldList.Text;
            this._sFieldType = this._dicFieldType[this._sFieldDesc];
            // A field counts as yes/no if its type is bit, or if its description is longer than
            // two characters and starts with 是否.
            if (this._sFieldType.ToLower() == "bit")
            {
                this._bIsYesNoFieldType = true;
            }
            else if ((this._sFieldDesc.Length > 2) && (this._sFieldDesc.Substring(0, 2) == "是否"))
            {
                this._bIsYesNoFieldType = true;
            }
            else
            {
                this._bIsYesNoFieldType = false;
            }
            if (this._bIsYesNoFieldType)
            {
                this.txtBoxNewVal.Visible = false;
                this.listViewSelVal.Visible = false;
                this.comboYesNo.Visible = true;
            }
            else
            {
                this.txtBoxNewVal.Visible = true;
                this.listViewSelVal.Visible = false;
                this.comboYesNo.Visible = false;
                int _iLkpType = this._dicLookupType[this._sFieldDesc];
                int subMesType = this._dicSubMesType[this._sFieldDesc];
                // Pick-list fields get an emptied ivory text box; txtBoxNewVal_KeyPress blocks
                // typing there, so the value comes from the list opened on click.
                if ((_iLkpType > 0) || (subMesType > 0))
                {
                    this.txtBoxNewVal.Text = "";
                    this.txtBoxNewVal.BackColor = Color.Ivory;
                    this.txtBoxNewVal.TextAlign = HorizontalAlignment.Left;
                }
                else
                {
                    this.txtBoxNewVal.BackColor = Color.White;
                    // Defaults: int gets "0" and numeric or decimal get "0.00", both
                    // right-aligned; other types start empty and left-aligned.
                    if (this._sFieldType.ToLower() == "int")
                    {
                        this.txtBoxNewVal.Text = "0";
                        this.txtBoxNewVal.TextAlign = HorizontalAlignment.Right;
                    }
                    else if ((this._sFieldType.ToLower() == "numeric") || (this._sFieldType.ToLower() == "decimal"))
                    {
                        this.txtBoxNewVal.Text = "0.00";
                        this.txtBoxNewVal.TextAlign = HorizontalAlignment.Right;
                    }
                    else
                    {
                        this.txtBoxNewVal.Text = "";
                        this.txtBoxNewVal.TextAlign = HorizontalAlignment.Left;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the fields with FAllowBatchModify = 1 for the t_TableDescription row picked by TOP
        /// 1 with this table name. Descriptions key all four dictionaries, so a repeated
        /// description, or an FLookupID or FSubMesTypeID that int.Parse rejects, throws; the catch
        /// shows the message and rows from that point on are not loaded.
        /// </summary>
        public void InitFieldComboBox(string strTableName)
        {
            string strSql = " SELECT FFieldName,FFieldType,FDescription,FLookupID,FSubMesTypeID FROM t_FieldDescription ";
            strSql = strSql + " WHERE FTableID IN (SELECT TOP 1 id FROM t_TableDescription WHERE FTableName = '" + EscapeSql(strTableName) + "') ";
            strSql += " AND FAllowBatchModify = 1 ";
            try
            {
                DataSet _dataSet = ActiveRecordset.ExecuteDataSet(strSql);
                if ((_dataSet != null) && (_dataSet.Tables[0].Rows.Count > 0))
                {
                    string _sFieldName = string.Empty;
                    string _sFieldDesc = string.Empty;
                    string _sLkpType = string.Empty;
                    int _iLkpType = 0;
                    int subMesType = 0;
                    // BeginUpdate and EndUpdate stop the combo from redrawing for each added item.
                    this.cmbBoxFieldList.BeginUpdate();
                    for (int i = 0; i < _dataSet.Tables[0].Rows.Count; i++)
                    {
                        _sFieldName = _dataSet.Tables[0].Rows[i]["FFieldName"].ToString();
                        _sFieldDesc = _dataSet.Tables[0].Rows[i]["FDescription"].ToString();
                        _sLkpType = _dataSet.Tables[0].Rows[i]["FFieldType"].ToString();
                        _iLkpType = int.Parse(_dataSet.Tables[0].Rows[i]["FLookupID"].ToString());
                        subMesType = int.Parse(_dataSet.Tables[0].Rows[i]["FSubMesTypeID"].ToString());
                        this.cmbBoxFieldList.Items.Add(_sFieldDesc);
                        this._dicFieldName.Add(_sFieldDesc, _sFieldName);
                        this._dicLookupType.Add(_sFieldDesc, _iLkpType);
                        this._dicSubMesType.Add(_sFieldDesc, subMesType);
                        this._dicFieldType.Add(_sFieldDesc, _sLkpType);
                    }
                    this.cmbBoxFieldList.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                InformationService.Show(ex.Message, MessageType.Error);
            }
        }

        /// <summary>
        /// Fills the pick list with code, name and id of the values the current field can take. The
        /// lookup type picks the source table; types 6 and 9, and any type not listed, leave the
        /// query empty so that a positive subMessage type can supply it.
        /// </summary>
        private void InitSelValListView()
        {
            string strSql = string.Empty;
            this._sFieldDesc = this.cmbBoxFieldList.Text;
            this._sFieldName = this._dicFieldName[this._sFieldDesc];
            int _iLkpType = this._dicLookupType[this._sFieldDesc];
            int subMesType = this._dicSubMesType[this._sFieldDesc];

            switch (_iLkpType)
            {
                case 1:
                    strSql = " SELECT [id],[number],[name] FROM organization WHERE ISNULL([deleted],0) = 0 ";
                    break;

                case 2:
                    strSql = " SELECT [id],[number],[name] FROM department WHERE ISNULL([deleted],0) = 0 ";
                    break;

                case 3:
                    strSql = " SELECT t.[id] AS [id],t.[number] AS [number],t.[name] AS [name] FROM [user] t ";
                    strSql = strSql + " LEFT JOIN employee t1 ON(t.[id] = t1.[user_id]) ";
                    strSql = strSql + " WHERE ISNULL(t1.isDimission,0) <> 1 ";
                    break;

                case 4:
                    strSql = " SELECT [id],[number],[name] FROM item WHERE ISNULL([deleted],0) = 0 ";
                    break;

                case 5:
                    strSql = " SELECT [id],[number],[name] FROM stock WHERE ISNULL([deleted],0) = 0 ";
                    break;

                case 7:
                    strSql = " SELECT [id],[number],[name] FROM measureUnit WHERE ISNULL([deleted],0) = 0 ";
                    break;

                case 8:
                    strSql = " SELECT [id],[number],[name] FROM supplier WHERE ISNULL([deleted],0) = 0 ";
                    break;

                case 10:
                    strSql = " SELECT [id],[number],[name] FROM sonCompany WHERE ISNULL([deleted],0) = 0 ";
                    break;

                case 11:
                    strSql = " SELECT [id],[number],[name] FROM stockPlace WHERE ISNULL([deleted],0) = 0 ";
                    break;

                case 12:
                    // Only non-detail item groups of the class passed to the constructor are
                    // offered.
                    strSql = " SELECT [id],number,[name] FROM itemGroup WHERE detail = 0 AND itemClass_id = " + this._iClassTypeID;
                    break;
                case 2024:
                    strSql = " SELECT [id],[number],[name] FROM currency WHERE ISNULL([deleted],0) = 0 ";
                    break;
                case 6:
                    break;
                case 9:
                    break;

            }
            // A lookup query always takes precedence over subMessage, even when both types are
            // positive.
            if ((subMesType > 0) && string.IsNullOrEmpty(strSql))
            {
                strSql = " SELECT [id],[number],[name] FROM subMessage where subMesType_id = " + subMesType;
            }
            DataSet _dataSet = ActiveRecordset.ExecuteDataSet(strSql);
            // The list is cleared and refilled on every call, so it matches the field chosen now.
            this.listViewSelVal.Items.Clear();
            if ((_dataSet != null) && (_dataSet.Tables[0].Rows.Count > 0))
            {
                ListViewItem viewItem;
                for (int i = 0; i < _dataSet.Tables[0].Rows.Count; i++)
                {
                    viewItem = new ListViewItem();
                    viewItem.SubItems.Clear();
                    // Sub-item 0 holds the code, 1 the name and 2 the id, matching the column
                    // headers; listViewSelVal_ItemSelectionChanged reads them back by these
                    // indexes.
                    viewItem.SubItems[0].Text = _dataSet.Tables[0].Rows[i]["number"].ToString();
                    viewItem.SubItems.Add(_dataSet.Tables[0].Rows[i]["name"].ToString());
                    viewItem.SubItems.Add(_dataSet.Tables[0].Rows[i]["id"].ToString());
                    this.listViewSelVal.Items.Add(viewItem);
                }
            }
        }

        /// <summary>
        /// comboYesNo and txtBoxNewVal share one position and only one of them is visible at a
        /// time; listViewSelVal sits below them, starts hidden and is shown by txtBoxNewVal_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboYesNo = new System.Windows.Forms.ComboBox();
            this.txtBoxNewVal = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbBoxFieldList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.listViewSelVal = new System.Windows.Forms.ListView();
            this.colHeadNumber = new System.Windows.Forms.ColumnHeader();
            this.colHeaderName = new System.Windows.Forms.ColumnHeader();
            this.colHeaderID = new System.Windows.Forms.ColumnHeader();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboYesNo);
            this.groupBox1.Controls.Add(this.txtBoxNewVal);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cmbBoxFieldList);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(7, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(371, 134);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // comboYesNo
            // 
            this.comboYesNo.FormattingEnabled = true;
            this.comboYesNo.Items.AddRange(new object[] {
            "是",
            "否"});
            this.comboYesNo.Location = new System.Drawing.Point(115, 55);
            this.comboYesNo.Name = "comboYesNo";
            this.comboYesNo.Size = new System.Drawing.Size(224, 21);
            this.comboYesNo.TabIndex = 9;
            this.comboYesNo.Text = "是";
            this.comboYesNo.Visible = false;
            // 
            // txtBoxNewVal
            // 
            this.txtBoxNewVal.Location = new System.Drawing.Point(115, 55);
            this.txtBoxNewVal.Name = "txtBoxNewVal";
            this.txtBoxNewVal.Size = new System.Drawing.Size(224, 20);
            this.txtBoxNewVal.TabIndex = 5;
            this.txtBoxNewVal.Click += new System.EventHandler(this.txtBoxNewVal_Click);
            this.txtBoxNewVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBoxNewVal_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(29, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "修改后的值:";
            // 
            // cmbBoxFieldList
            // 
            this.cmbBoxFieldList.FormattingEnabled = true;
            this.cmbBoxFieldList.Location = new System.Drawing.Point(113, 24);
            this.cmbBoxFieldList.Name = "cmbBoxFieldList";
            this.cmbBoxFieldList.Size = new System.Drawing.Size(226, 21);
            this.cmbBoxFieldList.TabIndex = 1;
            this.cmbBoxFieldList.SelectedIndexChanged += new System.EventHandler(this.cmbBoxFieldList_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "修改的字段:";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(301, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 26);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(210, 155);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 26);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // listViewSelVal
            // 
            this.listViewSelVal.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHeadNumber,
            this.colHeaderName,
            this.colHeaderID});
            this.listViewSelVal.FullRowSelect = true;
            this.listViewSelVal.GridLines = true;
            this.listViewSelVal.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewSelVal.Location = new System.Drawing.Point(122, 83);
            this.listViewSelVal.MultiSelect = false;
            this.listViewSelVal.Name = "listViewSelVal";
            this.listViewSelVal.Size = new System.Drawing.Size(224, 111);
            this.listViewSelVal.TabIndex = 8;
            this.listViewSelVal.UseCompatibleStateImageBehavior = false;
            this.listViewSelVal.View = System.Windows.Forms.View.Details;
            this.listViewSelVal.Visible = false;
            this.listViewSelVal.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewSelVal_ItemSelectionChanged);
            // 
            // colHeadNumber
            // 
            this.colHeadNumber.Text = "代码";
            this.colHeadNumber.Width = 80;
            // 
            // colHeaderName
            // 
            this.colHeaderName.Text = "名称";
            this.colHeaderName.Width = 140;
            // 
            // colHeaderID
            // 
            this.colHeaderID.Text = "内码";
            // 
            // BasicDataBatchModifyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(386, 193);
            this.Controls.Add(this.listViewSelVal);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "BasicDataBatchModifyForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "批量修改";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Shows the picked name in the text box but keeps the id in _sFieldNewVal, which
        /// btnOK_Click writes; the list hides after a pick.
        /// </summary>
        private void listViewSelVal_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            string _number = this.listViewSelVal.Items[e.ItemIndex].SubItems[0].Text;
            string _name = this.listViewSelVal.Items[e.ItemIndex].SubItems[1].Text;
            int _ID = int.Parse(this.listViewSelVal.Items[e.ItemIndex].SubItems[2].Text);
            this.txtBoxNewVal.Text = _name;
            this._sFieldNewVal = _ID.ToString();
            listViewSelVal.Visible = false;
        }

        /// <summary>
        /// Checks the text box before btnOK_Click uses it: empty text is refused, and numeric or
        /// decimal text with more than one dot is refused, e.g. "1.2.3" splits into three parts
        /// while "1.25" gives two. Digits are not checked here; txtBoxNewVal_KeyPress filters typed
        /// keys.
        /// </summary>
        private bool IsVailedFieldNewVal()
        {
            string _sFieldDesc = this.cmbBoxFieldList.Text;
            string _sFieldNewVal = this.txtBoxNewVal.Text;
            string _sFieldType = this._dicFieldType[_sFieldDesc];

            if (string.IsNullOrEmpty(_sFieldNewVal))
            {
                MessageService.ShowMessage("请录入或选择要修改的字段的值！");
                this.txtBoxNewVal.Focus();
                return false;
            }
            if ((_sFieldType.ToLower() == "numeric") || (_sFieldType.ToLower() == "decimal"))
            {
                string[] strSplit = _sFieldNewVal.Split(new char[] { '.' });
                if (strSplit.Length > 2)
                {
                    MessageService.ShowMessage("录入的数值非法，请重新录入！");
                    this.txtBoxNewVal.Focus();
                    this.txtBoxNewVal.SelectAll();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For pick-list fields each click toggles the list and reloads it whenever it opens; for
        /// other fields the click only records the column name.
        /// </summary>
        private void txtBoxNewVal_Click(object sender, EventArgs e)
        {
            this._sFieldDesc = this.cmbBoxFieldList.Text;
            if (this._dicFieldName.ContainsKey(this._sFieldDesc))
            {
                int _iLkpType = this._dicLookupType[this._sFieldDesc];
                int subMesType = this._dicSubMesType[this._sFieldDesc];
                if ((_iLkpType > 0) || (subMesType > 0))
                {
                    if (!listViewSelVal.Visible)
                    {
                        InitSelValListView();
                        listViewSelVal.Visible = true;
                    }
                    else
                    {
                        listViewSelVal.Visible = false;
                    }
                }
                else
                {
                    this._sFieldName = this._dicFieldName[this._sFieldDesc];
                }
            }
        }

        /// <summary>
        /// Filters typed characters by field type, using _sFieldDesc as last set by the selection
        /// or click handlers; setting Handled drops the key. Pick-list fields accept no keys, int
        /// accepts digits and backspace, numeric and decimal also accept '.', and other types
        /// accept anything.
        /// </summary>
        private void txtBoxNewVal_KeyPress(object sender, KeyPressEventArgs e)
        {
            // With no known field the message is shown, but the key is still accepted.
            if (!this._dicFieldType.ContainsKey(this._sFieldDesc))
            {
                MessageService.ShowMessage("请先选择需要修改的字段！");
            }
            else
            {
                string _sFieldType = this._dicFieldType[this._sFieldDesc];
                int _iLkpType = this._dicLookupType[this._sFieldDesc];
                int subMesType = this._dicSubMesType[this._sFieldDesc];
                if ((_iLkpType > 0) || (subMesType > 0))
                {
                    e.Handled = true;
                }
                else if (_sFieldType.ToLower() == "int")
                {
                    if (((e.KeyChar >= '0') && (e.KeyChar <= '9')) || (e.KeyChar == '\b'))
                    {
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    if ((_sFieldType.ToLower() == "numeric") || (_sFieldType.ToLower() == "decimal"))
                    {
                        if (((e.KeyChar >= '0') && (e.KeyChar <= '9')) || ((e.KeyChar == '.') || (e.KeyChar == '\b')))
                        {
                            return;
                        }
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
