/*
 * Collects a filter for a BOM reverse query: a set of item catalog Ids, plus a first and last item
 * number that bound an item range. A caller reads these through the three public properties after
 * the dialog closes. Each range text box keeps both a number and a name in fields: it shows the
 * number while focused and the name after focus leaves. A number is committed either by a picker
 * button or by pressing Enter, which looks the number up in the item table through
 * GetNameByItemNumber. The catalog button replaces the Id list only when its selection dialog
 * returns OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.Kernel;
namespace Framework.Rails.Gui {
	/// <summary>
	/// BomSLevelUnQueryFilterForm BOM反查过滤.
	/// </summary>
	public class BomSLevelUnQueryFilterForm : Form {
		/// <summary>
		/// first item number.
		/// </summary>
		private string _strFirstItemNumber;
		/// <summary>
		/// first item name.
		/// </summary>
		private string _strFirstItemName;
		/// <summary>
		/// last item number.
		/// </summary>
		private string _strLastItemNumber;
		/// <summary>
		/// last item name.
		/// </summary>
		private string _strLastItemName;
		/// <summary>
		/// item catalog Ids.
		/// </summary>
		private StringBuilder _lstItemCatalogIds = new StringBuilder();
		/// <summary>
		/// 物料过滤.
		/// </summary>
		private GroupBox groupBox1;
		/// <summary>
		/// 物料组别名称.
		/// </summary>
		private TextBox txtItemCatalogName;
		/// <summary>
		/// 物料组别.
		/// </summary>
		private Label label1;
		/// <summary>
		/// 选择物料组别.
		/// </summary>
		private Button lpBtnItemCatalog;
		/// <summary>
		/// 第一个物料编码.
		/// </summary>
		private TextBox txtFirstItemNumber;
		/// <summary>
		/// 物料范围.
		/// </summary>
		private Label label2;
		/// <summary>
		/// 最后一个物料编码.
		/// </summary>
		private TextBox txtLastItemNumber;
		/// <summary>
		/// 到.
		/// </summary>
		private Label label3;
		/// <summary>
		/// 选择/查询最后一个物料.
		/// </summary>
		private Button lpBtnLastItem;
		/// <summary>
		/// 选择/查询第一个物料编码.
		/// </summary>
		private Button lpBtnFirstItem;
		/// <summary>
		/// 确定.
		/// </summary>
		private Button btnOK;
		/// <summary>
		/// 取消.
		/// </summary>
		private Button button3;
		/// <summary>
		/// 要用到的组件.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// 构造函数.
		/// </summary>
		public BomSLevelUnQueryFilterForm() {
			//
			// Windows 窗体设计器支持所必需的.
			//
			InitializeComponent();

			Icon = ResourceService.GetIcon("Icons.16x16.Main");
		}
		/// <summary>
		/// 物料组 Id  列表
		/// </summary>
		public StringBuilder ItemCatalogIdList {
			// Returns the field's own StringBuilder, starting empty; the catalog dialog replaces
			// the whole object on OK, so a reference taken earlier will not see a later selection.
			get { return _lstItemCatalogIds; }
		}
		/// <summary>
		/// first item number.
		/// </summary>
		public string FirstItemNumber {
			// Null until an item is committed by the picker button or by Enter, since the field
			// has no initializer; it holds the item number, while the box usually shows the name.
			get { return _strFirstItemNumber; }
		}
		/// <summary>
		/// last item number.
		/// </summary>
		public string LastItemNumber {
			get { return _strLastItemNumber; }
		}
		/// <summary>
		/// 第一个物料.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">EventArgs.</param>
		private void lpBtnFirstItem_Click(object sender, EventArgs e) {
			// Number and name from the picker go into separate fields; the box shows the name, and
			// the focus handler swaps in the number.
			SelectBaseData s = new SelectBaseData(BaseDataType.Item);
			txtFirstItemNumber.Text = s.ReturnName;
			_strFirstItemNumber = s.ReturnNumber;
			_strFirstItemName = s.ReturnName;
		}
		/// <summary>
		/// 最后一个物料.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">EventArgs.</param>
		private void lpBtnLastItem_Click(object sender, EventArgs e) {
			SelectBaseData s = new SelectBaseData(BaseDataType.Item);
			txtLastItemNumber.Text = s.ReturnName;
			_strLastItemNumber = s.ReturnNumber;
			_strLastItemName = s.ReturnName;
		}
		/// <summary>
		/// 文本框获得焦点,显示物料号.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">EventArgs.</param>
		private void txtFirstItemNumber_Enter(object sender, EventArgs e) {
			// While the box has focus it shows the stored number, so the user edits the number
			// rather than the name.
			txtFirstItemNumber.Text = _strFirstItemNumber;
		}
		/// <summary>
		/// 文本框失去焦点,显示物料名称.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">EventArgs.</param>
		private void txtFirstItemNumber_Leave(object sender, EventArgs e) {
			// On leaving, the box is overwritten with the stored name, so a number typed without
			// pressing Enter is discarded rather than committed.
			txtFirstItemNumber.Text = _strFirstItemName;
		}
		/// <summary>
		/// 文本框获得焦点,显示物料号.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">EventArgs.</param>
		private void txtLastItemNumber_Enter(object sender, EventArgs e) {
			// Same focus swap as the first item box, using the last-item fields.
			txtLastItemNumber.Text = _strLastItemNumber;
		}
		/// <summary>
		/// 文本框失去焦点,显示物料名称.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">EventArgs.</param>
		private void txtLastItemNumber_Leave(object sender, EventArgs e) {
			txtLastItemNumber.Text = _strLastItemName;
		}
		/// <summary>
		/// 选择物料组别.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">EventArgs.</param>
		private void lpBtnItemCatalog_Click(object sender, EventArgs e) {
			SelectBasicDataCatalogForm s = new SelectBasicDataCatalogForm(BaseDataType.Item);
			s.ShowDialog();
			// On cancel, both the displayed catalog names and the Id list keep their previous
			// values.
			if (s.DialogResult == DialogResult.OK) {
				txtItemCatalogName.Text = s.CatalogNames;
				_lstItemCatalogIds = s.CatalogIDList;
			}
		}
		/// <summary>
		/// 确定按钮.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">EventArgs.</param>
		private void btnOK_Click(object sender, EventArgs e) {
		}
		/// <summary>
		/// 第一个物料编码录入.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">KeyPressEventArgs.</param>
		private void txtFirstItemNumber_KeyPress(object sender, KeyPressEventArgs e) {
			// '\r' is the Enter key; other keys pass through to the text box untouched.
			if (e.KeyChar == '\r') {
				string strResult = string.Empty;
				string strItemName = string.Empty;
				string strReturnMsg = string.Empty;
				strResult = txtFirstItemNumber.Text;
				// An empty box is ignored, leaving the stored number and name as they were.
				if (!string.IsNullOrEmpty(strResult)) {
					strItemName = GetNameByItemNumber(strResult, ref strReturnMsg);
					// Only a non-empty message counts as failure; an empty name with no message,
					// as when the query returns no dataset, is still stored with the typed number.
					if (!string.IsNullOrEmpty(strReturnMsg)) {
						MessageBox.Show(strReturnMsg);
						// Selecting and refocusing lets the user retype at once; the stored fields
						// keep their earlier values.
						txtFirstItemNumber.SelectAll();
						txtFirstItemNumber.Focus();
						return;
					} else {
						_strFirstItemName = strItemName;
						_strFirstItemNumber = strResult;
						txtFirstItemNumber.Text = strItemName;
					}
				}
			}
		}
		/// <summary>
		/// 根据物料编码检查是否存在此物料.
		/// </summary>
		/// <param name="strItemNumber">物料编码.</param>
		/// <param name="strReturnMsg">提示信息.</param>
		/// <returns>物料名称.</returns>
		private string GetNameByItemNumber(string strItemNumber, ref string strReturnMsg) {
			if (!string.IsNullOrEmpty(strItemNumber)) {
				// Single quotes are doubled before the number is embedded, so A'1 becomes the
				// literal 'A''1'; TOP 1 keeps a single row if a number matches more than one item.
				string strSQLString = @" SELECT TOP 1 [name] as FItemName FROM item WHERE number = '" + strItemNumber.Replace("'", "''") + "' ";
				DataSet ds = ActiveRecordset.ExecuteDataSet(strSQLString);
				if (ds != null) {
					if (ds.Tables[0].Rows.Count > 0) {
						// The name is read through the FItemName alias given in the query.
						return ds.Tables[0].Rows[0]["FItemName"].ToString();
					} else {
						// Only this path sets the message; empty input or a null dataset returns
						// an empty name with the message left unchanged.
						strReturnMsg = "无此物料代码，请重新录入！";
						return string.Empty;
					}
				} else {
					return string.Empty;
				}
			} else {
				return string.Empty;
			}
		}
		/// <summary>
		/// 最后物料编码录入.
		/// </summary>
		/// <param name="sender">object.</param>
		/// <param name="e">KeyPressEventArgs.</param>
		private void txtLastItemNumber_KeyPress(object sender, KeyPressEventArgs e) {
			// Mirrors the first-item handler but commits to the last-item fields.
			if (e.KeyChar == '\r') {
				string strResult = string.Empty;
				string strItemName = string.Empty;
				string strReturnMsg = string.Empty;
				strResult = txtLastItemNumber.Text;
				if (!string.IsNullOrEmpty(strResult)) {
					strItemName = GetNameByItemNumber(strResult, ref strReturnMsg);
					if (!string.IsNullOrEmpty(strReturnMsg)) {
						MessageBox.Show(strReturnMsg);
						txtLastItemNumber.SelectAll();
						txtLastItemNumber.Focus();
						return;
					} else {
						_strLastItemName = strItemName;
						_strLastItemNumber = strResult;
						txtLastItemNumber.Text = strItemName;
					}
				}
			}
		}
		/// <summary>
		/// 清除正在使用的资源.
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false.</param>
		protected override void Dispose(bool disposing) {
			// components is disposed only when managed resources are being released and it was
			// created; base.Dispose runs in every case.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容.
		/// </summary>
		private void InitializeComponent() {
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtLastItemNumber = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.lpBtnLastItem = new System.Windows.Forms.Button();
			this.lpBtnFirstItem = new System.Windows.Forms.Button();
			this.txtFirstItemNumber = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lpBtnItemCatalog = new System.Windows.Forms.Button();
			this.txtItemCatalogName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBox1
			//
			this.groupBox1.Controls.Add(this.txtLastItemNumber);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.lpBtnLastItem);
			this.groupBox1.Controls.Add(this.lpBtnFirstItem);
			this.groupBox1.Controls.Add(this.txtFirstItemNumber);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.lpBtnItemCatalog);
			this.groupBox1.Controls.Add(this.txtItemCatalogName);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(5, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(513, 102);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			//
			// txtLastItemNumber
			//
			this.txtLastItemNumber.Location = new System.Drawing.Point(299, 55);
			this.txtLastItemNumber.Name = "txtLastItemNumber";
			this.txtLastItemNumber.Size = new System.Drawing.Size(163, 21);
			this.txtLastItemNumber.TabIndex = 13;
			this.txtLastItemNumber.Leave += new System.EventHandler(this.txtLastItemNumber_Leave);
			this.txtLastItemNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLastItemNumber_KeyPress);
			this.txtLastItemNumber.Enter += new System.EventHandler(this.txtLastItemNumber_Enter);
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(277, 59);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(23, 12);
			this.label3.TabIndex = 12;
			this.label3.Text = "到:";
			//
			// lpBtnLastItem
			//
			this.lpBtnLastItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
			this.lpBtnLastItem.Location = new System.Drawing.Point(462, 53);
			this.lpBtnLastItem.Name = "lpBtnLastItem";
			this.lpBtnLastItem.Size = new System.Drawing.Size(24, 24);
			this.lpBtnLastItem.TabIndex = 11;
			this.lpBtnLastItem.UseVisualStyleBackColor = true;
			this.lpBtnLastItem.Click += new System.EventHandler(this.lpBtnLastItem_Click);
			//
			// lpBtnFirstItem
			//
			this.lpBtnFirstItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
			this.lpBtnFirstItem.Location = new System.Drawing.Point(245, 53);
			this.lpBtnFirstItem.Name = "lpBtnFirstItem";
			this.lpBtnFirstItem.Size = new System.Drawing.Size(24, 24);
			this.lpBtnFirstItem.TabIndex = 10;
			this.lpBtnFirstItem.UseVisualStyleBackColor = true;
			this.lpBtnFirstItem.Click += new System.EventHandler(this.lpBtnFirstItem_Click);
			//
			// txtFirstItemNumber
			//
			this.txtFirstItemNumber.Location = new System.Drawing.Point(82, 55);
			this.txtFirstItemNumber.Name = "txtFirstItemNumber";
			this.txtFirstItemNumber.Size = new System.Drawing.Size(163, 21);
			this.txtFirstItemNumber.TabIndex = 9;
			this.txtFirstItemNumber.Leave += new System.EventHandler(this.txtFirstItemNumber_Leave);
			this.txtFirstItemNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFirstItemNumber_KeyPress);
			this.txtFirstItemNumber.Enter += new System.EventHandler(this.txtFirstItemNumber_Enter);
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(19, 59);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 12);
			this.label2.TabIndex = 8;
			this.label2.Text = "物料范围:";
			//
			// lpBtnItemCatalog
			//
			this.lpBtnItemCatalog.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
			this.lpBtnItemCatalog.Location = new System.Drawing.Point(462, 21);
			this.lpBtnItemCatalog.Name = "lpBtnItemCatalog";
			this.lpBtnItemCatalog.Size = new System.Drawing.Size(24, 24);
			this.lpBtnItemCatalog.TabIndex = 7;
			this.lpBtnItemCatalog.UseVisualStyleBackColor = true;
			this.lpBtnItemCatalog.Click += new System.EventHandler(this.lpBtnItemCatalog_Click);
			//
			// txtItemCatalogName
			//
			this.txtItemCatalogName.Location = new System.Drawing.Point(81, 23);
			this.txtItemCatalogName.Name = "txtItemCatalogName";
			this.txtItemCatalogName.Size = new System.Drawing.Size(381, 21);
			this.txtItemCatalogName.TabIndex = 1;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(19, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "物料组别:";
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(328, 124);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(83, 26);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "确定(&O)";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// button3
			//
			this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button3.Location = new System.Drawing.Point(427, 124);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(83, 26);
			this.button3.TabIndex = 2;
			this.button3.Text = "取消(&C)";
			this.button3.UseVisualStyleBackColor = true;
			//
			// BomSLevelUnQueryFilterForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(522, 171);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "BomSLevelUnQueryFilterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BOM反查 过滤";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
