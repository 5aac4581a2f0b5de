/*
 * Dialog hosting a docked PickList that shows the named view, with the filter text passed as both
 * "filter" and "condition". Callers read the chosen rows back through SelectedRow and
 * SelectedRows, which forward to the list.
 */
using System.Data;
using System.Windows.Forms;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    /// <summary>Picks rows of a view's list (searchable, Select/Cancel) for a view's pick-up of source rows.</summary>
    public class PickupDialog : SkinForm
    {
        readonly Applets.PickList list = new Applets.PickList();

        public PickupDialog(string view, string filter)
        {
            Text = view;
            ClientSize = new System.Drawing.Size(640, 400);
            StartPosition = FormStartPosition.CenterParent;
            list.Owner = this;
            list.Dock = DockStyle.Fill;
            Controls.Add(list);
            list.BringToFront();
            list.Show(view, new JSONObject().put("filter", filter).put("condition", filter));
        }

        public DataRow SelectedRow { get { return list.SelectedRow; } }

        public DataRow[] SelectedRows() { return list.SelectedRows; }
    }
}
