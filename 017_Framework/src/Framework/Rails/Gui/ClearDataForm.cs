/*
 * Deletes every row of the checked tables after the user confirms; the table names can only come
 * from the fixed Tables list shown in the checked list box.
 */
using System;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 清理档案和业务数据：确认后清空所选的档案表或业务单据表。
    /// </summary>
    public class ClearDataForm : Form
    {
        private static readonly string[] Tables = { "item", "department", "employee", "supplier", "organization", "stock", "stockPlace",
            "ICStockBill", "ICStockBillEntry", "inventoryBal", "bill" };
        private readonly CheckedListBox listTables = new CheckedListBox { Name = "listTables", Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Button btnClear = new Button { Name = "btnClear", Text = "清理", Dock = DockStyle.Bottom };

        public ClearDataForm()
        {
            this.Text = "清理档案和业务数据";
            this.listTables.Items.AddRange(Tables);
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            this.Controls.Add(this.listTables);
            this.Controls.Add(this.btnClear);
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // With no table checked, or when the question is declined, the method returns without
            // touching any data.
            if (this.listTables.CheckedItems.Count == 0 || !MessageService.AskQuestion("确定要清理所选的档案和业务数据吗？清理后不能恢复。"))
                return;
            // Each checked table gets its own DELETE, in the list's order, with the name in
            // brackets.
            foreach (string table in this.listTables.CheckedItems)
                ActiveRecordset.ExecuteNonQuery(string.Format("DELETE FROM [{0}]", table));
            MessageService.ShowMessage("清理完成。");
        }
    }
}
