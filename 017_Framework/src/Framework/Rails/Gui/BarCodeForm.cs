/*
 * Shows a record's key as a barcode with the key and name printed under it, and can print the same
 * label. The constructor builds the key text, a picture box that calls Draw on each paint, and a
 * Print button that sends a PrintDocument through a PrintDialog. Both paths use Draw and differ
 * only in the rectangle they pass.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// A base-data record's barcode label: Code 39 of its key ("class type-id"), with its name;
    /// Print prints the label.
    /// </summary>
    public class BarCodeForm : Form
    {
        const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";
        /// <summary>
        /// There is one pattern per character of Chars, at the same index. Each pattern has nine
        /// elements, 'w' for wide and 'n' for narrow, alternating bar and space and starting with a
        /// bar.
        /// </summary>
        static readonly string[] Patterns = {
            "nnnwwnwnn", "wnnwnnnnw", "nnwwnnnnw", "wnwwnnnnn", "nnnwwnnnw", "wnnwwnnnn", "nnwwwnnnn", "nnnwnnwnw", "wnnwnnwnn", "nnwwnnwnn",
            "wnnnnwnnw", "nnwnnwnnw", "wnwnnwnnn", "nnnnwwnnw", "wnnnwwnnn", "nnwnwwnnn", "nnnnnwwnw", "wnnnnwwnn", "nnwnnwwnn", "nnnnwwwnn",
            "wnnnnnnww", "nnwnnnnww", "wnwnnnnwn", "nnnnwnnww", "wnnnwnnwn", "nnwnwnnwn", "nnnnnnwww", "wnnnnnwwn", "nnwnnnwwn", "nnnnwnwwn",
            "wwnnnnnnw", "nwwnnnnnw", "wwwnnnnnn", "nwnnwnnnw", "wwnnwnnnn", "nwwnwnnnn", "nwnnnnwnw", "wwnnnnwnn", "nwwnnnwnn", "nwnwnwnnn",
            "nwnwnnnwn", "nwnnnwnwn", "nnnwnwnwn", "nwnnwnwnn" };
        readonly string code, name;

        public BarCodeForm(int classType, int id, string caption, string name)
        {
            // For example, class type 5 and id 12 give "5-000012"; the key holds only digits and
            // hyphens, all of which appear in Chars.
            code = string.Format("{0}-{1:D6}", classType, id);
            this.name = name;
            Text = caption;
            ClientSize = new Size(360, 170);
            StartPosition = FormStartPosition.CenterParent;
            PictureBox label = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.White };
            label.Paint += delegate(object s, PaintEventArgs e) { Draw(e.Graphics, new Rectangle(10, 10, label.Width - 20, label.Height - 20)); };
            Button print = new Button { Text = "打印", Dock = DockStyle.Bottom };
            print.Click += delegate {
                PrintDocument doc = new PrintDocument();
                doc.PrintPage += delegate(object s, PrintPageEventArgs e) { Draw(e.Graphics, new Rectangle(e.MarginBounds.Left, e.MarginBounds.Top, 340, 150)); };
                using (PrintDialog dlg = new PrintDialog { Document = doc }) if (dlg.ShowDialog(this) == DialogResult.OK) doc.Print();
            };
            Controls.Add(label);
            Controls.Add(print);
        }

        void Draw(Graphics g, Rectangle r)
        {
            string text = "*" + code + "*";
            // A wide element is three units and a narrow one is one unit, with a one-unit gap
            // after each character, so a pattern with three wide elements spans 16 units. For
            // example, "*5-000012*" has 10 characters, so on the 340-wide print area one unit is
            // 340 / 160 = 2.125.
            float unit = r.Width / (text.Length * 16f), x = r.Left;
            foreach (char c in text) {
                string p = Patterns[Chars.IndexOf(c)];
                for (int i = 0; i < 9; i++) {
                    float w = (p[i] == 'w' ? 3 : 1) * unit;
                    // Even positions are bars; odd positions are spaces that only advance x. The
                    // bars stop 40 short of the bottom to leave room for the text line.
                    if (i % 2 == 0) g.FillRectangle(Brushes.Black, x, r.Top, w, r.Height - 40);
                    x += w;
                }
                x += unit;
            }
            g.DrawString(code + "  " + name, SystemFonts.DefaultFont, Brushes.Black, r.Left, r.Bottom - 34);
        }
    }
}
