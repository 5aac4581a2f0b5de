/*
 * Edits one role record in a tabbed dialog, or creates one when the id is 0. The constructor loads
 * the role's recordset, fills the member list from its "user" table, binds the number, name and
 * note boxes to the single role row, and loads that row's permission bytes into the permission
 * control. The Add and Remove buttons change the role-to-user links through the recordset and keep
 * the list view in step. OK writes the permission bytes back and saves the role. It then
 * recomputes the stored permission bytes of every user reached through a changed member or
 * department link.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.Base.Gui;
using Framework.Kernel;

#endregion

namespace IxmeTor.Authorization {
    internal partial class RoleDialog : Form {
        /// <summary>
        /// Maps an image's hash code to its position in imageList, so that each bitmap is added to
        /// the list only once.
        /// </summary>
        private readonly Hashtable imageIndex = new Hashtable();
        /// <summary>
        /// Zero means a new role is being created. It chooses the button captions and whether a
        /// blank role row is added.
        /// </summary>
        private readonly int id;
        /// <summary>
        /// Holds the role DataSet; this dialog reads its "role", "user", "role_user" and
        /// "department_role" tables.
        /// </summary>
        private ActiveRecordset activeRecord;

        private IContainer components;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TextBox textBoxNumber;
        private Label label1;
        private TextBox textBoxNote;
        private Label label3;
        private TextBox textBoxName;
        private Label label2;
        private Button buttonOk;
        private Label label4;
        private Label label5;
        private TabPage tabPage4;
        private Button buttonCancel;
        private Button buttonRemove;
        private Button buttonAdd;
        private Button buttonRemove2;
        private Button buttonAdd2;
        private ListView listView;
        private ColumnHeader columnHeaderNumber;
        private ColumnHeader columnHeaderNumber2;
        private ImageList imageList;
        private PermissionControl permission;

        public RoleDialog() : this(0) {
        }

        /// <summary>
        /// InitializeComponent must run before Initialize, because Initialize overwrites captions
        /// on controls it creates.
        /// </summary>
        public RoleDialog(int id) {
            InitializeComponent();
            this.id = id;
            Initialize();

            activeRecord = new ActiveRecordset("role");

            activeRecord.Find(id);

            // For an existing role, each member row becomes a list item tagged with its DataRow;
            // IsExist and buttonRemove_Click read that row back from the Tag.
            if (id != 0) {
                DataTable dt = activeRecord.DataSet.Tables["user"];
                if (dt != null) {
                    foreach (DataRow dr in dt.Rows) {
                        var item = new ListViewItem(string.Format("{0}({1})", dr["number"], dr["name"]));

                        item.Tag = dr;

                        // Locked users get the lock icon so they stand out in the member list.
                        string str = ((bool) dr["locked"]) ? "Icon.16x16.User.Lock" : "Icon.16x16.User";
                        Image bmp = ResourceService.GetBitmap(str);
                        if (bmp != null) {
                            item.ImageIndex = GetImageIndexFromImageList(bmp);
                        }

                        listView.Items.Add(item);
                    }
                }
            }
            else {
                // A new role gets a blank row here, so Rows[0] exists for the bindings and
                // permission reads below.
                DataRow dr = activeRecord.New();
                activeRecord.Add(dr);
            }

            // OnPropertyChanged writes every keystroke into the role row; OK still calls
            // EndCurrentEdit to commit the pending edit.
            textBoxNumber.DataBindings.Add(new Binding("Text", activeRecord.DataSet.Tables["role"], "number", true,
                                                       DataSourceUpdateMode.OnPropertyChanged));
            textBoxName.DataBindings.Add(new Binding("Text", activeRecord.DataSet.Tables["role"], "name", true,
                                                       DataSourceUpdateMode.OnPropertyChanged));
            textBoxNote.DataBindings.Add(new Binding("Text", activeRecord.DataSet.Tables["role"], "note", true,
                                                       DataSourceUpdateMode.OnPropertyChanged));

            // A DBNull permission column is passed to the control as null data.
            if (activeRecord.DataSet.Tables["role"].Rows[0]["permission"] != DBNull.Value) {
                permission.Data = (byte[]) activeRecord.DataSet.Tables["role"].Rows[0]["permission"];
            }
            else {
                permission.Data = null;
            }

            InitializeDepartment();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            textBoxNote = new TextBox();
            label3 = new Label();
            textBoxName = new TextBox();
            label2 = new Label();
            textBoxNumber = new TextBox();
            label1 = new Label();
            tabPage2 = new TabPage();
            listView = new ListView();
            columnHeaderNumber = new ColumnHeader();
            columnHeaderNumber2 = new ColumnHeader();
            imageList = new ImageList(components);
            buttonRemove = new Button();
            buttonAdd = new Button();
            label4 = new Label();
            buttonRemove2 = new Button();
            buttonAdd2 = new Button();
            label5 = new Label();
            tabPage4 = new TabPage();
            permission = new PermissionControl();
            buttonOk = new Button();
            buttonCancel = new Button();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            tabPage4.SuspendLayout();
            SuspendLayout();
            //
            // tabControl1
            //
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage4);
            tabControl1.Location = new Point(4, 12);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(437, 441);
            tabControl1.TabIndex = 0;
            //
            // tabPage1
            //
            tabPage1.Controls.Add(textBoxNote);
            tabPage1.Controls.Add(label3);
            tabPage1.Controls.Add(textBoxName);
            tabPage1.Controls.Add(label2);
            tabPage1.Controls.Add(textBoxNumber);
            tabPage1.Controls.Add(label1);
            tabPage1.Location = new Point(4, 21);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(429, 416);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "常规";
            tabPage1.UseVisualStyleBackColor = true;
            //
            // textBoxNote
            //
            textBoxNote.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBoxNote.ImeMode = ImeMode.KatakanaHalf;
            textBoxNote.Location = new Point(85, 68);
            textBoxNote.Multiline = true;
            textBoxNote.Name = "textBoxNote";
            textBoxNote.Size = new Size(320, 177);
            textBoxNote.TabIndex = 5;
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Location = new Point(18, 72);
            label3.Name = "label3";
            label3.Size = new Size(29, 12);
            label3.TabIndex = 4;
            label3.Text = "说明";
            //
            // textBoxName
            //
            textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxName.ImeMode = ImeMode.KatakanaHalf;
            textBoxName.Location = new Point(85, 41);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(320, 21);
            textBoxName.TabIndex = 3;
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Location = new Point(18, 45);
            label2.Name = "label2";
            label2.Size = new Size(29, 12);
            label2.TabIndex = 2;
            label2.Text = "名称";
            //
            // textBoxNumber
            //
            textBoxNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxNumber.ImeMode = ImeMode.KatakanaHalf;
            textBoxNumber.Location = new Point(85, 14);
            textBoxNumber.Name = "textBoxNumber";
            textBoxNumber.Size = new Size(320, 21);
            textBoxNumber.TabIndex = 1;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(18, 18);
            label1.Name = "label1";
            label1.Size = new Size(29, 12);
            label1.TabIndex = 0;
            label1.Text = "代码";
            //
            // tabPage2
            //
            tabPage2.Controls.Add(listView);
            tabPage2.Controls.Add(buttonRemove);
            tabPage2.Controls.Add(buttonAdd);
            tabPage2.Controls.Add(label4);
            tabPage2.Location = new Point(4, 21);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new Size(391, 348);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "成员";
            tabPage2.UseVisualStyleBackColor = true;
            //
            // listView
            //
            listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listView.Columns.AddRange(new[] {columnHeaderNumber});
            listView.ImeMode = ImeMode.KatakanaHalf;
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.Location = new Point(19, 29);
            listView.Name = "listView";
            listView.Size = new Size(351, 279);
            listView.SmallImageList = imageList;
            listView.Sorting = SortOrder.Ascending;
            listView.TabIndex = 14;
            listView.UseCompatibleStateImageBehavior = false;
            listView.View = View.Details;
            //
            // columnHeaderNumber
            //
            columnHeaderNumber.Text = "成员";
            columnHeaderNumber.Width = 320;
            //
            // buttonRemove
            //
            buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonRemove.Location = new Point(121, 314);
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Size = new Size(92, 24);
            buttonRemove.TabIndex = 13;
            buttonRemove.Text = "移除(&R)";
            buttonRemove.UseVisualStyleBackColor = true;
            buttonRemove.Click += buttonRemove_Click;
            //
            // buttonAdd
            //
            buttonAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonAdd.Location = new Point(19, 314);
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new Size(92, 24);
            buttonAdd.TabIndex = 12;
            buttonAdd.Text = "添加(&A)...";
            buttonAdd.UseVisualStyleBackColor = true;
            buttonAdd.Click += buttonAdd_Click;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Location = new Point(17, 14);
            label4.Name = "label4";
            label4.Size = new Size(53, 12);
            label4.TabIndex = 1;
            label4.Text = "成员包括";
            //
            // label5
            //
            label5.AutoSize = true;
            label5.Location = new Point(17, 14);
            label5.Name = "label5";
            label5.Size = new Size(53, 12);
            label5.TabIndex = 1;
            label5.Text = "部门包括";
            //
            // tabPage4
            //
            tabPage4.Controls.Add(permission);
            tabPage4.Location = new Point(4, 21);
            tabPage4.Name = "tabPage4";
            tabPage4.Size = new Size(391, 348);
            tabPage4.TabIndex = 2;
            tabPage4.Text = "权限";
            tabPage4.UseVisualStyleBackColor = true;
            //
            // permission
            //
            permission.Dock = DockStyle.Fill;
            permission.Location = new Point(0, 0);
            permission.Name = "permission";
            permission.Data = null;
            permission.Size = new Size(391, 348);
            permission.StateFieldName = "check";
            permission.TabIndex = 0;
            //
            // buttonOk
            //
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(247, 464);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(92, 24);
            buttonOk.TabIndex = 10;
            buttonOk.Text = "确定";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            //
            // buttonCancel
            //
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(349, 464);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(92, 24);
            buttonCancel.TabIndex = 11;
            buttonCancel.Text = "取消";
            buttonCancel.UseVisualStyleBackColor = true;
            //
            // RoleDialog
            //
            ImeMode = ImeMode.KatakanaHalf;
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(446, 498);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(tabControl1);
            MinimizeBox = false;
            Name = "Role";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "组/角色";
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage1.PerformLayout();
            tabPage2.ResumeLayout(false);
            tabPage2.PerformLayout();
            tabPage4.ResumeLayout(false);
            tabPage4.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// With an id of 0 the buttons read Create/Close, otherwise OK/Cancel; StringParser
        /// resolves the resource placeholders.
        /// </summary>
        private void Initialize() {
            buttonOk.Text = (id == 0)
                                   ? StringParser.Parse("${res:Global.CreateButtonText}")
                                   : StringParser.Parse("${res:Global.OKButtonText}");
            buttonCancel.Text = (id == 0)
                                    ? StringParser.Parse("${res:Global.CloseButtonText}")
                                    : StringParser.Parse("${res:Global.CancelButtonText}");

            tabPage1.Text = StringParser.Parse("${res:SystemManager.Role.TabPage.Normal}");
        }

        /// <summary>
        /// The first image with a given hash is appended and stored as Count - 1, so the first
        /// distinct image gets index 0 and the second gets 1. Later images with the same hash reuse
        /// the stored index without being added again.
        /// </summary>
        protected int GetImageIndexFromImageList(Image image) {
            int index = image.GetHashCode();
            if (imageIndex[index] == null) {
                imageList.Images.Add(image);
                imageIndex[index] = imageList.Images.Count - 1;
            }

            return (int) imageIndex[index];
        }

        /// <summary>
        /// Linear scan comparing the "id" column of each item's tagged row, used to skip users who
        /// are already listed.
        /// </summary>
        private bool IsExist(int id) {
            foreach (ListViewItem item in listView.Items) {
                if (((int) ((DataRow) item.Tag)["id"]) == id) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds refData, which maps each affected user id to the row state that decides whether
        /// role bits are added to or removed from that user.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e) {
            try {
                using (new WaitCursor()) {
                    //获取选定的用户id
                    var refData = new Dictionary<int, DataRowState>(); //存储需要更新权限的用户id及其需要更新的状态
                    DataTable dt = activeRecord.DataSet.Tables["role_user"];
                    foreach (DataRow row in dt.Rows) {
                        // A deleted row's current values cannot be read, so the Original version
                        // supplies user_id. A later row for the same user overwrites the earlier
                        // state.
                        if (row.RowState == DataRowState.Deleted) {
                            refData[(int) row["user_id", DataRowVersion.Original]] = row.RowState;
                        }
                        else {
                            refData[(int) row["user_id"]] = row.RowState;
                        }
                    }

                    //获取选定的部门id
                    DataTable dtDpr = activeRecord.DataSet.Tables["department_role"];
                    // Department links reach users indirectly: each linked department's employees
                    // are loaded by department_id.
                    foreach (DataRow drDpr in dtDpr.Rows) {
                        if (drDpr.RowState == DataRowState.Deleted) {
                            // For a removed department, its employees are marked Deleted only if
                            // they are not already present, so a state already recorded for direct
                            // membership is kept.
                            DataTable dtUd =
                                new ActiveRecordset("employee").Find("department_id=" + drDpr["department_id", DataRowVersion.Original], "").
                                    Tables[0];
                            foreach (DataRow dr in dtUd.Rows) {
                                if (!(refData.ContainsKey((int) dr["user_id"]))) {
                                    refData.Add((int) dr["user_id", DataRowVersion.Original], drDpr.RowState);
                                }
                            }
                        }
                        else {
                            // For a kept or added department, an existing Deleted entry is
                            // replaced. For example, user 5 removed from role_user but still an
                            // employee of a linked Unchanged department ends up Unchanged, so the
                            // role bits are OR-ed back in rather than cleared.
                            DataTable dtUd =
                                new ActiveRecordset("employee").Find("department_id=" + drDpr["department_id"], "").Tables[0];
                            foreach (DataRow dr in dtUd.Rows) {
                                if ((refData.ContainsKey((int) dr["user_id"]))) {
                                    if (refData[(int) dr["user_id"]] == DataRowState.Deleted) {
                                        refData[(int) dr["user_id"]] = drDpr.RowState;
                                    }
                                }
                                else {
                                    refData.Add((int) dr["user_id"], drDpr.RowState);
                                }
                            }
                        }
                    }

                    // The permission is stored in the row before EndCurrentEdit and Save, so the
                    // saved role row carries it.
                    byte[] userPermission = permission.Data;
                    activeRecord.DataSet.Tables["role"].Rows[0]["permission"] = userPermission;

                    BindingContext[activeRecord.DataSet.Tables["role"]].EndCurrentEdit();

                    activeRecord.Save();

                    // Users are updated only after the role saves; if Save throws, the catch
                    // blocks run and no user rows change.
                    SetUsersAuthor(refData, userPermission);
                }

                DialogResult = DialogResult.OK;
                StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}", MessageType.Information);
            }
            catch (ValidationException ex) {
                var sb = new StringBuilder();
                var index = 0;
                foreach (string err in ex.ValidationErrorMessages) {
                    sb.AppendFormat("{0}{1}.{2}", string.IsNullOrEmpty(sb.ToString()) ? "" : "\r\n", ++index, err);
                }
                InformationService.Show(sb.ToString(), MessageType.Warning);
            }
            catch (Exception ex) {
                StatusBarService.SetMessage(ex.Message, MessageType.Error);
                // None keeps the dialog open after an unexpected error.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// An empty map returns before any query. Otherwise all listed user rows are loaded by id
        /// and updated with one save at the end.
        /// </summary>
        private static void SetUsersAuthor(Dictionary<int, DataRowState> roles, byte[] data) {
            int[] ids;

            if (roles.Count == 0) {
                return;
            }

            ids = new int[roles.Count];

            roles.Keys.CopyTo(ids, 0);

            var ar = new ActiveRecordset("user");

            DataTable dt = ar.Find(ids).Tables[0];

            foreach (DataRow dr in dt.Rows) {
                DataRowState state = roles[(int) dr["id"]];
                // Removal clears the role's bits: with 1010 and role 1110, 1010 AND NOT 1110 gives
                // 0000. A null permission stays null.
                if (state == DataRowState.Deleted) {
                    if (dr["permission"] != DBNull.Value) {
                        dr["permission"] = AuthorizationHelper.And((byte[]) dr["permission"],
                                                                   AuthorizationHelper.Not(data));
                    }
                }
                else {
                    // Any non-deleted state ORs the role bits in, or takes them as-is when the
                    // user has none: 1000 OR 0010 gives 1010.
                    if (dr["permission"] == DBNull.Value) {
                        dr["permission"] = data;
                    }
                    else {
                        dr["permission"] = AuthorizationHelper.Or((byte[]) dr["permission"],
                                                                  data);
                    }
                }

                // If the edited user is the one in ${UserId}, the live "permission" property is
                // refreshed too.
                if ((int) dr["id"] == int.Parse(StringParser.Parse("${UserId}"))) {
                    StringParser.PropertyObjects["permission"] = dr["permission"];
                }
            }
            ar.Save();
        }

        /// <summary>
        /// DeleteCross removes the link between the role row and each selected user row, and the
        /// matching item is then dropped from the list.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e) {
            foreach (ListViewItem item in listView.SelectedItems) {
                activeRecord.DeleteCross(activeRecord.DataSet.Tables["role"].Rows[0], (DataRow) item.Tag);
                item.Remove();
            }
            listView.Focus();
        }

        /// <summary>
        /// Users picked in SelectUserDialog are skipped if their id is already listed. Otherwise a
        /// role-to-user link is added, and an item is built the same way as in the constructor.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e) {
            var dlg = new SelectUserDialog();

            if (dlg.ShowDialog() == DialogResult.OK) {
                foreach (ListViewItem lvi in dlg.SelectedItems) {
                    var dr = (DataRow) lvi.Tag;
                    if (!IsExist((int) dr["id"])) {
                        activeRecord.Add(activeRecord.DataSet.Tables["role"].Rows[0], dr);

                        var item = new ListViewItem(string.Format("{0}({1})", dr["number"], dr["name"]));

                        string str = ((bool) dr["locked"]) ? "Icon.16x16.User.Lock" : "Icon.16x16.User";
                        Image bmp = ResourceService.GetBitmap(str);
                        if (bmp != null) {
                            item.ImageIndex = GetImageIndexFromImageList(bmp);
                        }
                        item.Tag = dr;
                        listView.Items.Add(item);
                    }
                }
                listView.Focus();
            }
        }
    }
}
