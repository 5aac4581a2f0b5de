/*
 * Dialog for adding or renaming a category node in the itemGroup table, scoped by a class type ID.
 * A constructor seeds the selected node's full number and full name, and for editing also its
 * short number and name. The caller then sets EditType, ParentID, Level and ClassTypeID before
 * showing it. On OK the validators check the panel, and GetNewClassFullNumber and
 * GetNewClassFullName build dotted numbers and underscore-joined names from the parent's. The
 * clash checks query within the class type before ActiveRecordset inserts or updates the row.
 * NodeNumber, NodeName and NodeTag then hand the result back to the caller.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Framework.Kernel;
using Framework.ActiveRecord;
using System.Data;

namespace Framework.Rails.Gui
{
	/// <summary>
	/// Summary description for CatalogEditForm.
	/// </summary>
	public class CatalogEditForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required-field validators for the number and name boxes; both boxes sit inside
		/// CatalogPanel, which catalogContainerValidator checks as a whole.
		/// </summary>
		private Framework.CustomValidation.RequiredFieldValidator reqNumber;
		private Framework.CustomValidation.RequiredFieldValidator reqName;

		// 物料类别对应的类别ID，如库存物料及固定资产
		private int _iClassTypeID = 0;
		/// <summary>
		/// For Add, the parent's id, where "0" marks a top-level node; for Modify, the id of the
		/// row being updated.
		/// </summary>
		private string _sParentID = null;
		/// <summary>
		/// Database id of the row just inserted, read back after the INSERT; it stays null after a
		/// Modify.
		/// </summary>
		private string _sNewNodeTag = null;
		/// <summary>
		/// Written into the level column on insert only.
		/// </summary>
		private int _iLevel = 0;
		/// <summary>
		/// Full dotted number of the selected node, for example "01.02"; new numbers are built from
		/// it.
		/// </summary>
		private string _sSelectClassNumber;
		/// <summary>
		/// Short number shown when editing; if the text box still equals it, the number counts as
		/// unchanged.
		/// </summary>
		private string _sShortNumber;
		/// <summary>
		/// Full underscore-joined name of the selected node, for example "Raw_Steel".
		/// </summary>
		private string _sSelectClassName;
		/// <summary>
		/// Short name shown when editing; if the name box still equals it, the name counts as
		/// unchanged.
		/// </summary>
		private string _sShortName;
		private System.Windows.Forms.Panel CatalogPanel;
        private TextBox txtCatalogName;
        private Label label2;
        private TextBox txtCatalogNumber;
        private Label label1;
        private Button btnCancel;
        private Button btnOK;
		private Framework.CustomValidation.ContainerValidator catalogContainerValidator;
	   	/// <summary>
	   	/// Chooses insert or update in btnOK_Click; any other value makes OK do nothing.
	   	/// </summary>
	   	private EditType _editType;
	 	/// <summary>
	 	/// Result values exposed through NodeName and NodeNumber after a successful OK.
	 	/// </summary>
	 	private string _strNodeName;
		private string _strNodeNumber;
		/// <summary>
		/// Limits the number to ASCII letters and digits, so it cannot contain the dots that join
		/// levels.
		/// </summary>
		private Framework.CustomValidation.RegularExpressionValidator regularExpressionValidator1;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogEditForm));
            this.reqNumber = new Framework.CustomValidation.RequiredFieldValidator();
            this.txtCatalogNumber = new System.Windows.Forms.TextBox();
            this.reqName = new Framework.CustomValidation.RequiredFieldValidator();
            this.txtCatalogName = new System.Windows.Forms.TextBox();
            this.CatalogPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.catalogContainerValidator = new Framework.CustomValidation.ContainerValidator();
            this.regularExpressionValidator1 = new Framework.CustomValidation.RegularExpressionValidator();
            ((System.ComponentModel.ISupportInitialize)(this.reqNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reqName)).BeginInit();
            this.CatalogPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.regularExpressionValidator1)).BeginInit();
            this.SuspendLayout();
            // 
            // reqNumber
            // 
            this.reqNumber.ControlToValidate = this.txtCatalogNumber;
            this.reqNumber.ErrorMessage = "代码不能为空";
            this.reqNumber.Icon = ((System.Drawing.Icon)(resources.GetObject("reqNumber.Icon")));
            // 
            // txtCatalogNumber
            // 
            this.txtCatalogNumber.Location = new System.Drawing.Point(42, 21);
            this.txtCatalogNumber.Name = "txtCatalogNumber";
            this.txtCatalogNumber.Size = new System.Drawing.Size(174, 20);
            this.txtCatalogNumber.TabIndex = 7;
            // 
            // reqName
            // 
            this.reqName.ControlToValidate = this.txtCatalogName;
            this.reqName.ErrorMessage = "名称不能为空";
            this.reqName.Icon = ((System.Drawing.Icon)(resources.GetObject("reqName.Icon")));
            // 
            // txtCatalogName
            // 
            this.txtCatalogName.Location = new System.Drawing.Point(42, 52);
            this.txtCatalogName.Name = "txtCatalogName";
            this.txtCatalogName.Size = new System.Drawing.Size(174, 20);
            this.txtCatalogName.TabIndex = 9;
            // 
            // CatalogPanel
            // 
            this.CatalogPanel.Controls.Add(this.txtCatalogName);
            this.CatalogPanel.Controls.Add(this.label2);
            this.CatalogPanel.Controls.Add(this.txtCatalogNumber);
            this.CatalogPanel.Controls.Add(this.label1);
            this.CatalogPanel.Location = new System.Drawing.Point(12, 0);
            this.CatalogPanel.Name = "CatalogPanel";
            this.CatalogPanel.Size = new System.Drawing.Size(237, 94);
            this.CatalogPanel.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(34, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "名称:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "代码:";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(248, 52);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 25);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(248, 18);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(65, 25);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // catalogContainerValidator
            // 
            this.catalogContainerValidator.ContainerToValidate = this.CatalogPanel;
            this.catalogContainerValidator.HostingForm = this;
            // 
            // regularExpressionValidator1
            // 
            this.regularExpressionValidator1.ControlToValidate = this.txtCatalogNumber;
            this.regularExpressionValidator1.ErrorMessage = "只能录入英文字母与数字";
            this.regularExpressionValidator1.Icon = ((System.Drawing.Icon)(resources.GetObject("regularExpressionValidator1.Icon")));
            this.regularExpressionValidator1.ValidationExpression = "^[A-Za-z0-9]+$";
            // 
            // CatalogEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 104);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.CatalogPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CatalogEditForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "类别";
            ((System.ComponentModel.ISupportInitialize)(this.reqNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reqName)).EndInit();
            this.CatalogPanel.ResumeLayout(false);
            this.CatalogPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.regularExpressionValidator1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// 窗体功能说明：用于类别的录入
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Every other constructor chains here, so the components and the icon are always set up
		/// first.
		/// </summary>
		public CatalogEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			base.Icon = ResourceService.GetIcon("Icons.16x16.Main");
		}
		/// <summary>
		/// For editing with an optional lock: the number box shows the short number and is disabled
		/// when bIsAllowModifyNumber is false. The short name stays null, so in Modify any name
		/// counts as changed.
		/// </summary>
		public CatalogEditForm (string sSelectClassNumber,string sSelectClassName,string sShortNumber, bool bIsAllowModifyNumber)
			: this()
		{
			_sSelectClassNumber = sSelectClassNumber;
			_sShortNumber = sShortNumber;
			this.txtCatalogNumber.Text = sShortNumber;
			this.txtCatalogNumber.Enabled = bIsAllowModifyNumber;
			this.txtCatalogName.Text = sSelectClassName;
			_sSelectClassName = sSelectClassName;
		}
		/// <summary>
		/// For editing both number and name: the short values fill the boxes and are kept to tell
		/// whether the user changed them.
		/// </summary>
		public CatalogEditForm (string sSelectClassNumber,string sSelectClassName,string sShortNumber, string sShortName)
			:this()
		{
			_sSelectClassNumber = sSelectClassNumber;
			_sSelectClassName = sSelectClassName;
			_sShortNumber = sShortNumber;
			_sShortName = sShortName;
			this.txtCatalogNumber.Text = sShortNumber;
			this.txtCatalogName.Text = sShortName;
		}
		/// <summary>
		/// Sets only the selected node's full values, as an Add needs; both boxes start empty.
		/// </summary>
		public CatalogEditForm (string sSelectClassNumber, string sSelectClassFullName) : this()
		{
			_sSelectClassNumber = sSelectClassNumber;
			_sSelectClassName = sSelectClassFullName;
		}
		/// <summary>
		/// Has the same effect as the two-argument constructor.
		/// </summary>
		public CatalogEditForm (string sSelectClassNumber, string sSelectClassFullName, int iBasicDataClassID)
			: this()
		{
			_sSelectClassNumber = sSelectClassNumber;
			_sSelectClassName = sSelectClassFullName;
		}
		public int ClassTypeID
		{
			get
			{
				return _iClassTypeID;
			}
			set
			{
				_iClassTypeID = value;
			}
		}
		public int Level
		{
			get
			{
				return _iLevel;
			}
			set
			{
				_iLevel = value;
			}
		}
		public string ParentID
		{
			get
			{
				return _sParentID;
			}
			set
			{
				_sParentID = value;
			}
		}
		public string NodeName
		{
			get
			{
				return _strNodeName;
			}
		}
		public string NodeNumber
		{
			get
			{
				return _strNodeNumber;
			}
		}

		public string SelectClassName
		{
			set
			{
				_sSelectClassName = value;
			}
		}
		public string SelectClassNumber
		{
			set
			{
				_sSelectClassNumber = value;
			}
		}
		public EditType EditType
		{
			get
			{
				return _editType;
			}
			set
			{
				_editType = value;
			}
		}
		/// <summary>
		/// Null until an Add succeeds.
		/// </summary>
		public string NodeTag
		{
			get
			{
				return _sNewNodeTag;
			}
		}


		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Runs every validator in the panel; IsValid is meaningful only after this call.
			this.catalogContainerValidator.Validate();
			if (!this.catalogContainerValidator.IsValid)
			{
				// Setting DialogResult to None below cancels the button's OK result, so the dialog
				// stays open for correction.
				MessageBox.Show("录入的数据无效，请重新录入！","系统提示",MessageBoxButtons.OK, MessageBoxIcon.Warning);
				//设置窗体返回值
				DialogResult = DialogResult.None;
			}
			else
			{
				string sNewClassFullNumber = String.Empty;
				string sNewClassFullName = String.Empty;
				string sSQL = String.Empty;

				DataSet ds;
				System.Data.DataRow dr;

				switch (this._editType)
				{
					case EditType.Add:
						// Example: parent "01" with short number "05" gives "01.05"; under the
						// root (ParentID "0") the result is just "05".
						sNewClassFullNumber = this.GetNewClassFullNumber(this.txtCatalogNumber.Text, EditType.Add);
						sNewClassFullName = this.GetNewClassFullName(this.txtCatalogName.Text, EditType.Add);
						_strNodeNumber = sNewClassFullNumber;
						// NodeName receives the short name on Add but the full name on Modify.
						_strNodeName = this.txtCatalogName.Text;
						bool bIsRepeat = this.CheckNumberIsRepeat(sNewClassFullNumber);
						if (bIsRepeat)
						{
							// Duplicate number: the warning has already been shown, and the dialog
							// stays open.
							DialogResult = DialogResult.None;
							break;
						}
						// detail is written as 0 and UUID comes from NEWID(); every text value
						// passes through EscapeSql.
						sSQL = "INSERT INTO itemGroup(itemClass_id,number,parentID,level,detail,name,fullName,UUID) VALUES("
							+ _iClassTypeID + ",'" + EscapeSql(sNewClassFullNumber) +"','" + EscapeSql(_sParentID) +"',"
							+ _iLevel+ ", 0,'" + EscapeSql(_strNodeName) + "','"+ EscapeSql(sNewClassFullName) + "',NEWID())";

						int iResult = ActiveRecordset.ExecuteNonQuery(sSQL);

						// Reads back the new id by number within the class type, which the
						// duplicate check keeps unique.
						sSQL = "SELECT id FROM ItemGroup WHERE number = '" + EscapeSql(_strNodeNumber) + "' AND itemClass_id = " + this._iClassTypeID;
						ds = ActiveRecordset.ExecuteDataSet(sSQL);
						dr = ds.Tables[0].Rows[0];
						_sNewNodeTag = dr["id"].ToString();

						DialogResult = DialogResult.OK;
						this.Close();
						break;
					case EditType.Modify:
						// An unchanged short number keeps the existing full number and skips the
						// duplicate check, so a node never clashes with itself.
						if(_sShortNumber == this.txtCatalogNumber.Text)
						{
							sNewClassFullNumber = _sSelectClassNumber;
						}
						else
						{
							sNewClassFullNumber = this.GetNewClassFullNumber(this.txtCatalogNumber.Text, EditType.Modify);
							//检查是否存在，代码重复的数据
							bool bIsModifyNumberRepeat = CheckNumberIsRepeat(sNewClassFullNumber);
							if (bIsModifyNumberRepeat)
							{
								DialogResult = DialogResult.None;
								break;
							}
						}
						// An unchanged short name likewise keeps the existing full name and skips
						// the name clash check.
						if (_sShortName == this.txtCatalogName.Text)
						{
							sNewClassFullName = _sSelectClassName;
						}
						else
						{
							sNewClassFullName = this.GetNewClassFullName(this.txtCatalogName.Text, EditType.Modify);
							//检查是否存在，名称重复的数据
							bool bIsFullNameRepeat = CheckFullNameIsRepeat(sNewClassFullName);
							if (bIsFullNameRepeat)
							{
								DialogResult = DialogResult.None;
								break;
							}
						}
						_strNodeNumber = sNewClassFullNumber;
						_strNodeName = sNewClassFullName;

						// name takes the short name typed (as an added category's), fullName the
						// full name. The row is matched by ParentID, so when modifying, the caller
						// must set ParentID to the edited node's own id.
						sSQL = "UPDATE itemGroup SET number = '" + EscapeSql(sNewClassFullNumber) + "', name = '" + EscapeSql(this.txtCatalogName.Text) 
							+ "',fullName = '" + EscapeSql(sNewClassFullName) + "' ";
						sSQL += " WHERE id = '" + EscapeSql(_sParentID) + "'";
					
						int iRecordCount = ActiveRecordset.ExecuteNonQuery(sSQL);
						DialogResult = DialogResult.OK;
						this.Close();
						break;
					default:
						break;
				}
			}	
		}
		/// <summary>
		/// Doubles single quotes so a value fits inside a SQL string literal, for example O'Brien
		/// becomes O''Brien; null stays null and concatenates as empty.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
		/// <summary>
		/// Counts rows with this full number in the current class type. On a hit it warns, focuses
		/// and selects the number box, and returns true.
		/// </summary>
		private bool CheckNumberIsRepeat(string newClassNumber)
		{
			//检查是否存在，代码重复的数据
			string sSql = "SELECT COUNT(number) AS FItemNumberCount FROM ItemGroup WHERE itemClass_id = " + this._iClassTypeID;
			sSql += " AND number = '" + EscapeSql(newClassNumber) + "'";
			DataSet ds = ActiveRecordset.ExecuteDataSet(sSql);
			int iRecordCounr = Convert.ToInt32(ds.Tables[0].Rows[0]["FItemNumberCount"]);
			if (iRecordCounr > 0)
			{
				MessageBox.Show("代码重复，请重新录入代码！","系统提示",MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.txtCatalogNumber.Focus();
				this.txtCatalogNumber.SelectionStart = 0;
				this.txtCatalogNumber.SelectionLength= this.txtCatalogNumber.Text.Length;
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Counts rows with this full name in the current class type. On a hit it warns, focuses
		/// and selects the name box, and returns true.
		/// </summary>
		private bool CheckFullNameIsRepeat(string newClassFullName)
		{
			//检查是否存在，名称重复的数据
			string sSql = "SELECT COUNT(fullName) AS FFullNameCount FROM ItemGroup WHERE itemClass_id = " + this._iClassTypeID;
			sSql += " AND fullName = '" + EscapeSql(newClassFullName) + "'";
			DataSet ds = ActiveRecordset.ExecuteDataSet(sSql);
			int iRecordCounr = Convert.ToInt32(ds.Tables[0].Rows[0]["FFullNameCount"]);
			if (iRecordCounr > 0)
			{
				MessageBox.Show("类别的全名重复，请重新录入类别的名称！","系统提示",MessageBoxButtons.OK, MessageBoxIcon.Warning);
				this.txtCatalogName.Focus();
				this.txtCatalogName.SelectionStart = 0;
				this.txtCatalogName.SelectionLength= this.txtCatalogName.Text.Length;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Builds a full number from the parent's number. Modify replaces the last dot segment of
		/// the selected number: "01.02.03" with box text "07" keeps "01.02" from the loop and gives
		/// "01.02.07". A one-segment number is replaced outright. The box text is used; shortNumber
		/// only decides whether anything changed.
		/// </summary>
		private string GetNewClassFullNumber(string shortNumber, EditType editType)
		{
			string newClassFullNumber = String.Empty;
			switch (editType)
			{
				case EditType.Add:
					if (_sParentID == "0")
					{
						newClassFullNumber = this.txtCatalogNumber.Text;
					}
					else
					{
						newClassFullNumber = _sSelectClassNumber + "." + this.txtCatalogNumber.Text;
					}
					break;
				case EditType.Modify:
					if (_sShortNumber == shortNumber)
					{
						newClassFullNumber = _sSelectClassNumber;
					}
					else
					{
						string[] strSelectClassNumDepart = _sSelectClassNumber.Split('.');
						string strTemp = String.Empty;
						if (strSelectClassNumDepart.Length == 1)
						{
							newClassFullNumber = this.txtCatalogNumber.Text;
						}
						if (strSelectClassNumDepart.Length == 2)
						{
							newClassFullNumber = strSelectClassNumDepart[0] + "." + this.txtCatalogNumber.Text;
						}
						if (strSelectClassNumDepart.Length > 2)
						{
							for (int i = 0; i <= strSelectClassNumDepart.Length - 2; i++)
							{
								if (i == 0)
								{
									strTemp = strSelectClassNumDepart[0];
								}
								else
								{
									strTemp = strTemp + "." + strSelectClassNumDepart[i];
								}
							}
							newClassFullNumber = strTemp + "." + this.txtCatalogNumber.Text;
						}
					}
					break;
				default:
					newClassFullNumber = String.Empty;
					break;
			}
			return newClassFullNumber;
		}
		/// <summary>
		/// Works like GetNewClassFullNumber but joins with underscores. On Add, parent "Raw" with
		/// name "Steel" gives "Raw_Steel". On Modify, "Raw_Steel_Bar" renamed to "Rod" gives
		/// "Raw_Steel_Rod".
		/// </summary>
		private string GetNewClassFullName(string shortName, EditType editType)
		{
			string newClassFullName = String.Empty;
			switch(editType)
			{
				case EditType.Add:
					if (_sParentID == "0")
					{
						newClassFullName = this.txtCatalogName.Text;
					}
					else
					{
						newClassFullName = _sSelectClassName + "_" + this.txtCatalogName.Text;
					}
					break;
				case EditType.Modify:
					if (_sShortName == shortName)
					{
						newClassFullName = _sSelectClassName;
					}
					else
					{
						string[] strSelectClassNameDepart = _sSelectClassName.Split('_');
						string strTemp = String.Empty;
						if (strSelectClassNameDepart.Length == 1)
						{
							newClassFullName = this.txtCatalogName.Text;
						}
						if (strSelectClassNameDepart.Length == 2)
						{
							newClassFullName = strSelectClassNameDepart[0] + "_" + this.txtCatalogName.Text;
						}
						if (strSelectClassNameDepart.Length > 2)
						{
							for (int i = 0; i <= strSelectClassNameDepart.Length - 2; i++)
							{
								if (i == 0)
								{
									strTemp = strSelectClassNameDepart[0];
								}
								else
								{
									strTemp = strTemp + "_" + strSelectClassNameDepart[i];
								}
							}
							newClassFullName = strTemp + "_" + this.txtCatalogName.Text;
						}
					}
					break;
				default:
					newClassFullName = String.Empty;
					break;
			}
			return newClassFullName;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Returns No rather than the button's Cancel value, so callers see No after a click
			// here.
			this.DialogResult = DialogResult.No;
			this.Close();
		}
	}
}
