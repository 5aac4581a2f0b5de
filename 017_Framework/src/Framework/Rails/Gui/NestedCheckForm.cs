/*
 * Dialog for a BOM nesting check result, built as a master-detail pair of read-only,
 * full-row-select grids. The caller binds a DataSet whose master table holds one row per nesting
 * path and whose DataRelation leads to the items on that path. WinForms data binding makes the
 * detail grid follow the master's current row. SetCheckResultInfoLabel then sets the message,
 * turning it red when the count is above zero.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// BOM嵌套检查结果：上面每条嵌套路径一行，下面所选路径上的物料。
    /// </summary>
    public class NestedCheckForm : Form
    {
        private Label lblResultInfo;
        private DataGridView gridMaster;
        private DataGridView gridDetail;
        private Button btnClose;

        public NestedCheckForm()
        {
            this.lblResultInfo = new Label { Location = new Point(8, 8), Size = new Size(560, 16) };
            this.gridMaster = new DataGridView { Location = new Point(8, 30), Size = new Size(560, 150) };
            this.gridDetail = new DataGridView { Location = new Point(8, 186), Size = new Size(560, 200) };
            // Both grids get the same settings: no editing, no new-row line, and whole-row
            // selection so a click picks a whole path.
            foreach (DataGridView grid in new DataGridView[] { this.gridMaster, this.gridDetail })
            {
                grid.ReadOnly = true;
                grid.AllowUserToAddRows = false;
                grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }
            this.btnClose = new Button { Location = new Point(488, 394), Size = new Size(80, 28), Text = "关闭(&C)", DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { this.lblResultInfo, this.gridMaster, this.gridDetail, this.btnClose });
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(576, 430);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BOM嵌套检查结果";
            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
        }

        /// <summary>
        /// 主表绑定 table，明细绑定其关系路径（如 "Table.BomMasterDetails"），随主表的当前行变化。
        /// </summary>
        public void SetGridDataBinding(DataSet ds, string table, string relationPath)
        {
            this.gridMaster.DataSource = ds;
            this.gridMaster.DataMember = table;
            // The detail grid shares the master's DataSource, so a relation path used as its
            // DataMember follows the master's current row. The fallback strips the table name and
            // dot from the path: table "Table" with path "Table.BomMasterDetails" gives
            // Substring(6) = "BomMasterDetails", and that relation's child table is bound.
            this.gridDetail.DataSource = ds;
            // Mono's related currency manager reads the master's current row, which an empty master has not: the
            // relation's (empty) detail table is shown then.
            this.gridDetail.DataMember = ds.Tables[table].Rows.Count > 0 ? relationPath
                : ds.Relations[relationPath.Substring(table.Length + 1)].ChildTable.TableName;
        }

        public void SetCheckResultInfoLabel(int count, string msg)
        {
            this.lblResultInfo.Text = msg;
            // A count of 0 or less keeps the default text colour.
            this.lblResultInfo.ForeColor = count > 0 ? Color.Red : SystemColors.ControlText;
        }
    }
}
