/*
 * A settings dialog holding a template file path and the data set passed in. The path box is the
 * only shared state: browsing, the designer's save event and the property all write it. Preview
 * and print open whatever file it names at click time, bind the data set and send it to the screen
 * or the printer.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Ixmetor.Hk.Print
{
    /// <summary>
    /// 条码打印设置: picks the template file (TemplateFileConfigPath), designs it, and previews or
    /// prints the given data set through it.
    /// </summary>
    public class BarCodePrintConfig : Form
    {
        readonly DataSet data;
        readonly TextBox path = new TextBox { Width = 300 };

        public BarCodePrintConfig(DataSet data)
        {
            this.data = data;
            Text = "条码打印设置";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            panel.Controls.Add(new Label { Text = "模板文件", AutoSize = true, Margin = new Padding(3, 7, 3, 3) });
            panel.Controls.Add(path);
            panel.Controls.Add(MakeButton("...", Browse, 30));
            // Breaks the flow after the browse button, so the action buttons start a second row.
            panel.SetFlowBreak(panel.Controls[2], true);
            panel.Controls.Add(MakeButton("设计模板", Design, 90));
            panel.Controls.Add(MakeButton("打印预览", delegate { Output(false); }, 90));
            panel.Controls.Add(MakeButton("打印", delegate { Output(true); }, 90));
            Button close = MakeButton("关闭", delegate { Close(); }, 90);
            panel.Controls.Add(close);
            // Escape clicks the close button, which just closes the form without setting a result.
            CancelButton = close;
            Controls.Add(panel);
            ClientSize = new Size(420, 80);
        }

        static Button MakeButton(string text, EventHandler click, int width)
        {
            Button button = new Button { Text = text, Width = width };
            button.Click += click;
            return button;
        }

        public string TemplateFileConfigPath
        {
            get { return path.Text; }
            set { path.Text = value; }
        }

        void Browse(object sender, EventArgs e)
        {
            // The dialog starts at the current path; the box changes only when a file is picked
            // with OK.
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "打印模板文件 (*.PrintTemplate)|*.PrintTemplate", FileName = path.Text })
                if (dialog.ShowDialog(this) == DialogResult.OK) path.Text = dialog.FileName;
        }

        /// <summary>The template designer on the chosen file; a file saved there becomes the template.</summary>
        void Design(object sender, EventArgs e)
        {
            // An empty path opens a blank designer; the using block disposes it once ShowDialog
            // returns.
            using (PrintTemplateDesign design = string.IsNullOrEmpty(path.Text) ? new PrintTemplateDesign() : new PrintTemplateDesign(path.Text))
            {
                // Each save in the designer updates the path box, so a template saved under a new
                // name is used by the next preview or print.
                design.AddAfterSavedEventHandler(delegate(object s, FileInfoEventArgs file) { path.Text = file.FullFileName; });
                design.StartPosition = FormStartPosition.CenterScreen;
                design.ShowDialog(this);
            }
        }

        void Output(bool print)
        {
            try
            {
                PrintDataSet printer = new PrintDataSet();
                printer.OpenTemplateFile(path.Text);
                printer.DataSource = data;
                if (print) printer.Print();
                else printer.PrintView();
            }
            catch (Exception ex)
            {
                // Any failure is shown in an error box titled with the dialog's caption instead of
                // propagating.
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
