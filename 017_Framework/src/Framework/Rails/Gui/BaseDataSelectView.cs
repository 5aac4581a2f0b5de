using System;
using System.Windows.Forms;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    /// <summary>The list of one kind of base data to pick from; a double-click picks and closes.</summary>
    public class BaseDataSelectView : UserControl
    {
        readonly BaseDataSelectList list;

        public event EventHandler ExitBtnClicked;

        public BaseDataSelectView(string listView, string dataset, string caption, int classTypeID)
        {
            Text = caption;
            list = new BaseDataSelectList(this) { Dock = DockStyle.Fill };
            Controls.Add(list);
            list.Show(listView, new JSONObject().put("itemClass_id", classTypeID));
        }

        public void OnExitBtnClicked()
        {
            if (ExitBtnClicked != null) ExitBtnClicked(this, EventArgs.Empty);
        }
    }

    /// <summary>Dialog around a BaseDataSelectView; the pick is left in selectNumber/selectName (empty when none).</summary>
    public class BaseDataSelectForm : Form
    {
        public static string selectNumber, selectName;

        public BaseDataSelectForm(BaseDataSelectView view)
        {
            selectNumber = selectName = string.Empty;
            Text = view.Text;
            ClientSize = new System.Drawing.Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            view.Dock = DockStyle.Fill;
            view.ExitBtnClicked += delegate { DialogResult = DialogResult.OK; };
            Controls.Add(view);
        }
    }
}
