/*
 * Fixed-size dialog that shows the result of a BOM integrity check. The caller passes a DataSet
 * and the name of a table in it with one row per incomplete BOM entry. The form binds the grid to
 * that table and writes either a count or an all-clear text to the label. The Close button is both
 * the CancelButton and DialogResult.Cancel, so Esc and a click both close a modal showing.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// BOM完整性检查结果：每条不完整的BOM分录一行。
    /// </summary>
    public class IntegrityCheckForm : Form
    {
        private Label lblResultInfo;
        private DataGridView gridResult;
        private Button btnClose;

        public IntegrityCheckForm()
        {
            this.lblResultInfo = new Label { Location = new Point(8, 8), Size = new Size(560, 16) };
            this.gridResult = new DataGridView { Location = new Point(8, 30), Size = new Size(560, 356), ReadOnly = true, AllowUserToAddRows = false };
            this.btnClose = new Button { Location = new Point(488, 394), Size = new Size(80, 28), Text = "关闭(&C)", DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { this.lblResultInfo, this.gridResult, this.btnClose });
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(576, 430);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BOM完整性检查结果";
            this.Icon = ResourceService.GetIcon("Icons.16x16.Main");
        }

        public void SetGridDataBinding(DataSet ds, string table)
        {
            this.gridResult.DataSource = ds;
            this.gridResult.DataMember = table;
            // The count of the same table the grid shows picks the text: 0 rows gives the
            // nothing-found message, and 3 rows puts 3 into the found message.
            this.lblResultInfo.Text = ds.Tables[table].Rows.Count > 0
                ? "完整性检查共找到 " + ds.Tables[table].Rows.Count + "条不完整的BOM分录！"
                : "完整性检查未发现不完整的BOM单。";
        }
    }
}
