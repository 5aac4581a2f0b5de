/*
 * Lets the user edit a copy of the attachment list. The constructor clones the caller's items into
 * a new ListView, and Add and Delete change only that copy. The caller reads the result back
 * through AccachmentsList after the dialog closes.
 */
using System.Windows.Forms;

namespace Ixmetor.SendEmail
{
    /// <summary>查看附件: adds and removes the files sent with the mail; each item's first text is the file path.</summary>
    public class frmAttachments : Form
    {
        public frmAttachments(ListView attachments)
        {
            Text = "附件";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 260);
            AccachmentsList = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
            AccachmentsList.Columns.Add("文件", 400);
            // Cloning leaves the caller's ListView untouched until it takes the result.
            foreach (ListViewItem item in attachments.Items) AccachmentsList.Items.Add((ListViewItem)item.Clone());
            // RightToLeft puts the first button added on the right, so the order from the right is
            // 关闭, then 删除, then 添加.
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            var close = new Button { Text = "关闭", DialogResult = DialogResult.OK };
            var remove = new Button { Text = "删除" };
            var add = new Button { Text = "添加" };
            add.Click += delegate
            {
                using (var dlg = new OpenFileDialog { Multiselect = true })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        foreach (string file in dlg.FileNames) AccachmentsList.Items.Add(file);
            };
            remove.Click += delegate { foreach (ListViewItem item in AccachmentsList.SelectedItems) item.Remove(); };
            bar.Controls.AddRange(new Control[] { close, remove, add });
            Controls.Add(AccachmentsList);
            Controls.Add(bar);
            // Close is also the cancel button, so Esc ends the dialog with OK, just as clicking it
            // does.
            CancelButton = close;
        }

        /// <summary>The attachments as the dialog leaves them.</summary>
        public ListView AccachmentsList { get; private set; }
    }
}
