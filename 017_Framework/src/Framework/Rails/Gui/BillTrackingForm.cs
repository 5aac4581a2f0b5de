using System.Data;
using System.Windows.Forms;

namespace Framework.Rails.Gui
{
    /// <summary>The bills an item of a bill went through (the rows of p_BillItemTracking).</summary>
    public class BillTrackingForm : Form
    {
        public BillTrackingForm(DataTable tracking, string itemNumber, string itemName)
        {
            Text = string.Format("单据跟踪 - {0} {1}", itemNumber, itemName);
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(720, 420);
            Controls.Add(new DataGridView { Dock = DockStyle.Fill, DataSource = tracking, ReadOnly = true, AllowUserToAddRows = false });
        }
    }
}
