/*
 * A DevExpress button editor that looks up a record from the typed text, stores one column of the
 * chosen row as Value and shows another column as the edit text. Enter or F7 runs a fuzzy
 * name-or-number search. The button runs an exact number search. Leaving the field with text also
 * runs the fuzzy search, unless ValueMember is "id". Every search goes through ShowOptions, which
 * queries the recordset built from View. Depending on the match count, it takes the single row,
 * opens a picker or offers to create a record, so View must be set before the first search.
 */
#region
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using Framework.ActiveRecord;
using Framework.Kernel;
using Nii.JSON;

#endregion

namespace Framework.Rails.Gui.Controls {
    /// <summary>
    /// 自定义单号输入框
    /// </summary>
    public class XButtonEdit : ButtonEdit {
        /// <summary>
        /// Both patterns are string.Format templates whose {0} gets the text after ShowOptions
        /// removes spaces and doubles single quotes. This fuzzy one matches the text anywhere in
        /// name or number.
        /// </summary>
        internal const string FindFuzzyPatten = @"([name] like '%{0}%' OR [number] like '%{0}%')";
        /// <summary>
        /// Exact match on number only, used by the editor button.
        /// </summary>
        private const string FindCertainPatten = @"([number] = '{0}')";
        private string displayMember;
        private string valueMember;
        private object value;
        private DataRow selectedRow;
        private ActiveRecordor xActiveRecordor;
        private JSONObject view;
        public XButtonEdit() {
            InitializeComponent();
        }

        public XButtonEdit(IContainer container) {
            container.Add(this);

            InitializeComponent();
        }


        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.LostFocus += new System.EventHandler(this.XButtonEdit_LostFocus);

        }

        #endregion

        public string DisplayMember {
            get { return this.displayMember; }
            set { this.displayMember = value; }
        }

        public string ValueMember {
            get { return this.valueMember; }
            set { this.valueMember = value; }
        }

        /// <summary>
        /// ValueChanged is raised when the trimmed string forms differ or when either side is null,
        /// so assigning null over null still raises it, while assigning "5 " over "5" does not.
        /// </summary>
        public object Value {
            get { return this.value; }
            set {
                if (this.value == null || value == null ||
                this.value.ToString().Trim() != value.ToString().Trim()) {
                    this.value = value;
                    if (_ValueChanged != null) {
                        _ValueChanged(this, new EventArgs());
                    }
                }
            }
        }

        public DataRow SelectedRow {
            get { return this.selectedRow; }
        }

        /// <summary>
        /// Built once, from View's "dataset" entry, on first use. Assigning a different View later
        /// does not change the recordset.
        /// </summary>
        private ActiveRecordor XActiveRecordor {
            get {
                if (this.xActiveRecordor == null) {
                    xActiveRecordor = new ActiveRecordset(this.View.optString("dataset"));
                }
                return this.xActiveRecordor;
            }
        }

        public JSONObject View {
            get { return this.view; }
            // A null assignment is ignored, so a set View cannot be cleared.
            set { if (value != null) this.view = value; }
        }


        /// <summary>
        /// 输入是否可编辑
        /// </summary>
        public bool ReadOnly {
            get { return this.Properties.ReadOnly; }
            set { this.Properties.ReadOnly = value; }
        }


        protected override void OnInvalidated(InvalidateEventArgs e) {
            base.OnInvalidated(e);
        }
        protected override void OnTextChanged(EventArgs e) {
            // Emptying the text drops the stored value directly, without raising ValueChanged.
            if (string.IsNullOrEmpty(this.Text) && this.value != null) this.value = null;
            base.OnTextChanged(e);
        }
        protected override void OnClickButton(EditorButtonObjectInfoArgs buttonInfo) {
            ShowOptions(FindCertainPatten);
        }
        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);
            //如果按下回车键或F7键
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.F7) {
                ShowOptions(FindFuzzyPatten);
            } else if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete) {
                // Any Backspace or Delete press, even one that deletes a single character, clears
                // both the edit value and the stored value, without raising ValueChanged.
                this.EditValue = null;
                this.value = null;
            }
        }

        /// <summary>
        /// 显示选着数据界面
        /// </summary>
        /// <param name="patten"></param>
        void ShowOptions(string patten) {
            // Example: Text "AB 1", exact pattern, empty viewcondition gives "([number] = 'AB1')
            // AND ". The trims below reduce it to the bracketed clause alone. With empty Text,
            // only the viewcondition remains.
            string condition = string.Format("{0} AND {1}", string.IsNullOrEmpty(this.Text) ? string.Empty : string.Format(patten, this.Text.Replace(" ", string.Empty).Replace("'", "''")), View.optString("viewcondition"));
            // The spaces go first, so that the AND left by an empty side is trimmed with them.
            DataSet dataset = this.XActiveRecordor.Find(condition.Trim().Trim("AND".ToCharArray()));
            if (dataset != null) {
                int count = dataset.Tables[0].Rows.Count;
                DataRow row = null;
                // No match: only non-empty text is handled. Empty text with no rows leaves the
                // editor unchanged.
                if (count < 1) {
                    //选中符合条件的记录没有,先配置看允许不
                    if (!string.IsNullOrEmpty(this.Text) && this.View != null) {
                        if (this.View.optBoolean("AllowNewRecord", false)) {
                            // A new record is made only if no record already has this exact number
                            // and the user confirms. Declining returns without touching Value.
                            if (!ExitTransport() && MessageService.AskQuestion(string.Format("输入的运输设备号{0}不存在，是否保存?", this.Text))) {
                                //允许生成新记录
                                DataRow record = this.XActiveRecordor.New();
                                record["name"] = this.Text;
                                record["number"] = this.Text;
                                this.XActiveRecordor.Add(record);
                                DataSet data = this.XActiveRecordor.Save();
                                // The first row of the dataset returned by Save is taken as the
                                // selection.
                                this.selectedRow = data.Tables[0].Rows[0];

                                row = this.selectedRow;
                            } else {
                                return;
                            }
                        } else {
                            // Without AllowNewRecord, the raw text itself becomes both the edit
                            // value and the Value.
                            this.EditValue = this.Text;
                            Value = this.Text;
                        }
                    }
                } else if (count == 1) {
                    row = dataset.Tables[0].Rows[0];
                } else if (count >= 1 || string.IsNullOrEmpty(this.Text)) {
                    C1Pickup picked = new C1Pickup(view.optString("_name"), new JSONObject(), dataset);
                    if (picked.ShowDialog() == DialogResult.OK) {
                        this.selectedRow = picked.SelectedRow;
                        row = this.selectedRow;
                    } else
                        return;
                }
                // Value and text are updated only when the row has both configured columns.
                // Otherwise the selection is kept in SelectedRow alone.
                if (row != null && row.Table.Columns.Contains(DisplayMember) && row.Table.Columns.Contains(ValueMember)) {
                    Value = row[ValueMember];
                    this.EditValue = row[DisplayMember].ToString();
                }
            }
        }

        /// <summary>
        /// 根据文本的数量是否已经存在运输路线
        /// </summary>
        /// <returns></returns>
        private bool ExitTransport() {
            // Exact, trimmed number lookup. It returns true only when exactly one row matches, not
            // when several do.
            DataTable transports = this.XActiveRecordor.Find(string.Format("[number] ='{0}'", this.Text.Trim().Replace("'", "''"))).Tables[0];
            return transports != null && transports.Rows.Count == 1;
        }

        /// <summary>
        /// 修复当单元格只有文本时，单元格失去焦点时，自动地取其他值的bug
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void XButtonEdit_LostFocus(object sender, EventArgs e) {
            // With no ValueMember set, losing focus does nothing. With ValueMember "id", compared
            // case-insensitively, no search is run either.
            if (!string.IsNullOrEmpty(this.ValueMember)) {
                if (this.ValueMember.ToLower() == "id") {
                    //有时候单元格已经编辑完成，而存储值正确，但单元格的显示文本却没有显示
                    //视为没有输入到正确的值
                    if (this.Value == null || string.IsNullOrEmpty(this.Value.ToString())) {
                    }
                } else {
                    //单元格失去焦点,而且单元格的文本不为空
                    if (!string.IsNullOrEmpty(this.Text)) {
                        //检索出输入的语句的正确值，例如车牌的输入
                        ShowOptions(FindFuzzyPatten);
                    }
                }
            }
        }

        public event EventHandler ValueChanged {
            add { _ValueChanged += value; }
            remove { _ValueChanged -= value; }
        }

        /// <summary>
        /// Backing delegate for ValueChanged, invoked only from the Value setter.
        /// </summary>
        private event EventHandler _ValueChanged = null;
    }
}
