/*
 * Edits the width and visibility of one grid's columns as stored in ICEntryColSet for a class type
 * and grid type. The constructor loads the rows into a DataTable bound to a DataGridView, hiding
 * id and making fieldName read-only. The save button commits the open edit and calls Save, which
 * updates only the rows whose state is Modified.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// Column settings of a grid (ICEntryColSet rows of a class type and grid type: shown, width);
    /// the grids read them when they are next opened.
    /// </summary>
    public class EntryColSetFrom : Form
    {
        readonly DataTable cols;

        public EntryColSetFrom(int classType, int fType, string caption, string gridName)
        {
            Text = string.Format("{0} - {1}列设置", caption, gridName);
            Size = new System.Drawing.Size(420, 460);
            StartPosition = FormStartPosition.CenterParent;
            cols = ActiveRecordset.ExecuteDataSet(string.Format(
                "SELECT id, fieldName, colWidth, FVisible FROM ICEntryColSet WHERE FType = {0} AND classType_id = {1} ORDER BY id", fType, classType)).Tables[0];
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, DataSource = cols, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
            grid.DataBindingComplete += delegate { grid.Columns["id"].Visible = false; grid.Columns["fieldName"].ReadOnly = true; };
            Button save = new Button { Text = "保存", Dock = DockStyle.Bottom };
            // EndEdit pushes a cell still being edited into the DataTable first; without it that
            // last change would not be marked Modified and would not be written.
            save.Click += delegate { grid.EndEdit(); Save(); };
            Controls.Add(grid);
            Controls.Add(save);
        }

        void Save()
        {
            foreach (DataRow row in cols.Rows)
                if (row.RowState == DataRowState.Modified)
                    ActiveRecordset.ExecuteNonQuery(string.Format("UPDATE ICEntryColSet SET colWidth = {0}, FVisible = {1} WHERE id = {2}",
                        Convert.ToInt32(row["colWidth"]), Convert.ToBoolean(row["FVisible"]) ? 1 : 0, Convert.ToInt32(row["id"])));
            // Marks every row Unchanged, so a second click with no new edits writes nothing.
            cols.AcceptChanges();
            StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}", MessageType.Success);
        }
    }
}
