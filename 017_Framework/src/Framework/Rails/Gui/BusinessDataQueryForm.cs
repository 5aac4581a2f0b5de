/*
 * A small modal dialog that asks for a code. OK and Cancel set DialogResult, so either one closes
 * the form when it is shown with ShowDialog, and AcceptButton and CancelButton let Enter and Esc
 * press them. The caller reads QueryNumber afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Framework.Rails.Gui
{
    /// <summary>Asks for the number of a category of the price list to go to.</summary>
    public class BusinessDataQueryForm : Form
    {
        readonly TextBox number = new TextBox { Location = new Point(80, 16), Width = 180 };

        public BusinessDataQueryForm(string businessObjectName)
        {
            Text = businessObjectName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 90);
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(104, 52) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(185, 52) };
            Controls.AddRange(new Control[] { new Label { Text = "代码", Location = new Point(16, 19), AutoSize = true }, number, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The text is trimmed, so a code typed with stray spaces still matches; it may be empty.
        /// </summary>
        public string QueryNumber { get { return number.Text.Trim(); } }
    }
}
