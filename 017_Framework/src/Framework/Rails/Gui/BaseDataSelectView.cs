using System;
using System.Windows.Forms;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    /// <summary>The list of one kind of base data to pick from, paged, searched by number or name; a double-click picks and closes.</summary>
    public class BaseDataSelectView : UserControl
    {
        readonly BaseDataSelectList list;
        readonly TextBox txtFind = new TextBox { Name = "txtFind", Dock = DockStyle.Fill };

        public event EventHandler ExitBtnClicked;

        public BaseDataSelectView(string listView, string dataset, string caption, int classTypeID)
        {
            Text = caption;
            list = new BaseDataSelectList(this) { Dock = DockStyle.Fill };
            Button btnFind = new Button { Name = "btnFind", Text = "查找", Dock = DockStyle.Right };
            Panel top = new Panel { Dock = DockStyle.Top, Height = 24 };
            top.Controls.Add(txtFind);
            top.Controls.Add(btnFind);
            btnFind.Click += delegate { Find(classTypeID); };
            txtFind.KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Return) Find(classTypeID); };
            Controls.Add(list);
            Controls.Add(top);
            list.Show(listView, new JSONObject().put("itemClass_id", classTypeID));
        }

        /// <summary>Lists the records whose number or name holds the text typed (all of them for none), as the look-up's fuzzy search.</summary>
        void Find(int classTypeID)
        {
            string text = txtFind.Text.Trim().Replace("'", "''");
            list.Item = new JSONObject().put("itemClass_id", classTypeID).put("itemGroup_id", 0)
                .put("condition", text.Length == 0 ? string.Empty : string.Format(Framework.Rails.Gui.Controls.XButtonEdit.FindFuzzyPatten, text));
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
            // Escape closes it with nothing picked.
            KeyPreview = true;
            KeyDown += delegate(object s, KeyEventArgs e) { if (e.KeyCode == Keys.Escape) DialogResult = DialogResult.Cancel; };
        }
    }
}
