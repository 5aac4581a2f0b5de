/*
 * Adds a third tab to RoleDialog listing the departments bound to the role through a cross table.
 * InitializeDepartment copies padding, size, bounds and anchors from the members tab's controls,
 * so it must run after those are laid out. It inserts the new tab at index 2 and fills the list
 * from the dataset's "department" table. The add and remove buttons change the cross rows of
 * activeRecord for the role's head row (row 0 of "role") straight away and mirror each change in
 * the list. No save happens in these handlers.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Framework.Kernel;

namespace IxmeTor.Authorization {
    /// <summary>
    /// The department tab: the role also reaches every user employed in the departments listed
    /// here (department_role), which OK reads back through model "employee".
    /// </summary>
    internal partial class RoleDialog {
        private TabPage tabPage3;
        private ListView listView2;

        private void InitializeDepartment() {
            // Laid out as the members tab (already scaled to the form's font).
            tabPage3 = new TabPage { Name = "tabPage3", Text = "部门", Padding = tabPage2.Padding, Size = tabPage2.Size, UseVisualStyleBackColor = true };
            columnHeaderNumber2.Text = "部门";
            columnHeaderNumber2.Width = columnHeaderNumber.Width;
            listView2 = new ListView {
                Name = "listView2", Bounds = listView.Bounds, Anchor = listView.Anchor, FullRowSelect = true, HideSelection = false,
                SmallImageList = imageList, Sorting = SortOrder.Ascending, View = View.Details, TabIndex = listView.TabIndex
            };
            listView2.Columns.Add(columnHeaderNumber2);
            buttonAdd2.Name = "buttonAdd2";
            buttonAdd2.Text = buttonAdd.Text;
            buttonAdd2.Bounds = buttonAdd.Bounds;
            buttonRemove2.Name = "buttonRemove2";
            buttonRemove2.Text = buttonRemove.Text;
            buttonRemove2.Bounds = buttonRemove.Bounds;
            buttonAdd2.Anchor = buttonRemove2.Anchor = buttonAdd.Anchor;
            label5.Location = label4.Location;
            buttonAdd2.Click += buttonAdd2_Click;
            buttonRemove2.Click += buttonRemove2_Click;
            tabPage3.Controls.AddRange(new Control[] { listView2, buttonRemove2, buttonAdd2, label5 });
            tabControl1.TabPages.Insert(2, tabPage3);

            // Only departments already loaded into the dataset are listed. Each row becomes its
            // item's Tag, which the add and remove handlers read back.
            foreach (DataRow dr in activeRecord.DataSet.Tables["department"].Rows) {
                AddDepartmentItem(dr);
            }
        }

        private void AddDepartmentItem(DataRow dr) {
            // Example: number "01" and name "A" give the item text "01(A)".
            var item = new ListViewItem(string.Format("{0}({1})", dr["number"], dr["name"]));
            item.Tag = dr;
            // Every department gets the same group icon, looked up as an index into the dialog's
            // image list, which listView2 uses as SmallImageList.
            item.ImageIndex = GetImageIndexFromImageList(ResourceService.GetBitmap("Icon.16x16.Group"));
            listView2.Items.Add(item);
        }

        private void buttonAdd2_Click(object sender, EventArgs e) {
            var dlg = new SelectDepatDialog();
            if (dlg.ShowDialog() == DialogResult.OK) {
                foreach (ListViewItem lvi in dlg.SelectedItems) {
                    var dr = (DataRow) lvi.Tag;
                    // The loop scans the whole list without stopping at a match. Picking a
                    // department already listed adds neither a cross row nor an item. The casts
                    // require both id values to be boxed ints.
                    bool exists = false;
                    foreach (ListViewItem item in listView2.Items) {
                        exists |= (int) ((DataRow) item.Tag)["id"] == (int) dr["id"];
                    }
                    if (!exists) {
                        // ActiveRecordor.Add builds one cross row and fills both foreign keys, one
                        // for the role row and one for the department row.
                        activeRecord.Add(activeRecord.DataSet.Tables["role"].Rows[0], dr);
                        AddDepartmentItem(dr);
                    }
                }
                listView2.Focus();
            }
        }

        private void buttonRemove2_Click(object sender, EventArgs e) {
            foreach (ListViewItem item in listView2.SelectedItems) {
                // DeleteCross marks every cross row matching both this role and this department,
                // so repeated links go too.
                activeRecord.DeleteCross(activeRecord.DataSet.Tables["role"].Rows[0], (DataRow) item.Tag);
                item.Remove();
            }
            listView2.Focus();
        }
    }
}
