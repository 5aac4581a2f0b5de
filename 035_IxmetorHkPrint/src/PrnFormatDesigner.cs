using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Ixmetor.Hk.Print.IO;
using Ixmetor.Hk.Print.ShapeItem;
using Ixmetor.Hk.Print.ToolBox;

namespace Ixmetor.Hk.Print
{
    /// <summary>
    /// The page of the template designer. The mouse goes to ActiveTool; a tool that adds a shape
    /// hands back to the pointer when the mouse is up (OnActiveToolChange). A text shape picked by
    /// SelectDrawText is typed into textBox, laid over it. PrinterConfig and the page make up the
    /// printed paper.
    /// </summary>
    public class PrnFormatDesigner : Ixmetor.DrawShapeLib.ShapeItem.PrnFormatDesigner
    {
        public readonly TextBox textBox = new TextBox { Multiline = true, Visible = false, Enabled = false };
        ToolBase activeTool;
        DrawText editText;
        bool added;

        public event ItemChange OnItemChange;
        public event ShowProperityInfo OnShowProperityInfo;
        public event ActiveToolChange OnActiveToolChange;

        public PrnFormatDesigner()
        {
            base.Items = new ShapeCollection();
            PrinterConfig = new PrinterConfig();
            Controls.Add(textBox);
            textBox.TextChanged += delegate { if (editText != null) { editText.TextValue = textBox.Text; ChangeFlage = true; Invalidate(); } };
            textBox.Leave += delegate { SelectDrawText = null; };
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ShapeCollection Items
        {
            get { return (ShapeCollection)base.Items; }
            set { base.Items = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PrinterConfig PrinterConfig { get; set; }

        /// <summary>The design was changed since it was opened or saved.</summary>
        [Browsable(false)]
        public bool ChangeFlage { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolBase ActiveTool
        {
            get { return activeTool; }
            set { activeTool = value; Cursor = value == null ? Cursors.Default : value.ToolCursor; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DrawText SelectDrawText
        {
            get { return editText; }
            set
            {
                editText = null;
                if (value == null)
                {
                    textBox.Visible = textBox.Enabled = false;
                    return;
                }
                RectangleF r = value.TextRectangle;
                using (Graphics g = CreateGraphics())
                    textBox.Bounds = Rectangle.Round(RectangleF.FromLTRB(r.Left * g.DpiX / 25.4f * Zoom.X, r.Top * g.DpiY / 25.4f * Zoom.Y,
                        Math.Max(r.Right, r.Left + 30) * g.DpiX / 25.4f * Zoom.X, Math.Max(r.Bottom, r.Top + 8) * g.DpiY / 25.4f * Zoom.Y));
                textBox.Text = value.TextValue;
                editText = value;
                textBox.Visible = textBox.Enabled = true;
                textBox.Focus();
            }
        }

        internal void AddNewItem(BaseShape shape)
        {
            Items.UnSelectAll();
            Items.Insert(0, shape);
            // The collection hands its data to every shape, the new one too, and counts the pages again.
            Items.DataSource = Items.DataSource;
            shape.Selected = true;
            ChangeFlage = added = true;
            if (OnItemChange != null) OnItemChange();
            Refresh();
        }

        public void DeleteSelectedItem()
        {
            if (Items.RemoveAll(s => s.Selected) == 0) return;
            ChangeFlage = true;
            if (OnItemChange != null) OnItemChange();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (activeTool == null) { base.OnMouseDown(e); return; }
            Focus();
            activeTool.OnMouseDown(this, Unzoom(e));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (activeTool == null) base.OnMouseMove(e);
            else activeTool.OnMouseMove(this, Unzoom(e));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (activeTool == null) { base.OnMouseUp(e); return; }
            activeTool.OnMouseUp(this, Unzoom(e));
            if (!added) return;
            added = false;
            ActiveTool = new ToolPointer();
            if (OnActiveToolChange != null) OnActiveToolChange(activeTool);
        }

        protected override void OnSelectionChanged()
        {
            if (OnShowProperityInfo != null) OnShowProperityInfo(Items.GetSelectItem(0));
        }

        protected override void OnItemsEdited()
        {
            ChangeFlage = true;
        }

        /// <summary>Prints page of the design on the template's printer.</summary>
        public void PrintPage(int page)
        {
            Output(page, true, doc => doc.Print());
        }

        public void PrintView()
        {
            Output(1, false, doc =>
            {
                using (PrintPreviewDialog preview = new PrintPreviewDialog())
                {
                    preview.Document = doc;
                    Framework.Print.PreviewPrint.Wire(preview, delegate { PrintPage(1); });
                    preview.ShowDialog(this);
                }
            });
        }

        void Output(int page, bool printDC, Action<PrintDocument> output)
        {
            ObjectSerializer2 template = new ObjectSerializer2(this);
            try
            {
                using (PrintDocument doc = new PrintDocument())
                {
                    doc.DefaultPageSettings.PaperSize = new PaperSize("MyPage", template.LandScape ? template.Height : template.Width, template.LandScape ? template.Width : template.Height);
                    doc.DefaultPageSettings.Landscape = template.LandScape;
                    doc.PrinterSettings.PrinterName = PrinterConfig.PrintName;
                    doc.PrinterSettings.Copies = PrinterConfig.Copies;
                    doc.PrintPage += delegate(object sender, PrintPageEventArgs e)
                    {
                        Items.UnSelectAll();
                        e.Graphics.PageUnit = GraphicsUnit.Millimeter;
                        e.Graphics.TranslateTransform(PrinterConfig.XOFFSET_mm, PrinterConfig.YOFFSET_mm);
                        Items.CurrentPage = page;
                        Items.Draw(e.Graphics, printDC);
                    };
                    output(doc);
                }
            }
            catch (InvalidPrinterException ex)
            {
                MessageBox.Show(ex.Message, "打印", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
