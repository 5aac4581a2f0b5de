/*
 * A panel that paints its own caption strip and switches between full height and caption-only
 * height. Collapsed is the single place the height changes: it saves the open height before
 * shrinking and restores it on expand, then raises the matching event and repaints. Caption clicks
 * and code setting Collapsed both go through it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Framework.WinControls.PanderControl
{
    /// <summary>
    /// A panel of a PanderList with a caption bar showing its Text: a left click on the caption
    /// collapses it to the caption (PanderCollapsed) or expands it back to ExpandedHeight (PanderExpanded).
    /// </summary>
    public class Pander : Panel
    {
        int captionHeight = 25;
        int expandedHeight;
        bool collapsed;

        public event EventHandler PanderCollapsed;
        public event EventHandler PanderExpanded;

        public Pander()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = Color.FromArgb(214, 223, 247);
            // Top padding equal to the caption height keeps docked children from covering the
            // painted caption; CaptionHeight keeps it in step.
            Padding = new Padding(0, captionHeight, 0, 0);
        }

        public int CaptionHeight
        {
            get { return captionHeight; }
            set { captionHeight = value; Padding = new Padding(0, value, 0, 0); Invalidate(); }
        }

        /// <summary>The height of the open pander (kept while it is collapsed).</summary>
        public int ExpandedHeight
        {
            get { return collapsed ? expandedHeight : Height; }
        }

        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                // Setting the same state again does nothing, so neither event fires twice.
                if (value == collapsed) return;
                if (value)
                {
                    // The open height is saved before Height shrinks, and collapsed is set before
                    // the event, so handlers already read the saved value from ExpandedHeight.
                    expandedHeight = Height;
                    collapsed = true;
                    Height = captionHeight;
                    if (PanderCollapsed != null) PanderCollapsed(this, EventArgs.Empty);
                }
                else
                {
                    collapsed = false;
                    Height = expandedHeight;
                    if (PanderExpanded != null) PanderExpanded(this, EventArgs.Empty);
                }
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Only a left-button release with e.Y inside the caption strip toggles the state;
            // releases on the body leave it alone.
            if (e.Button == MouseButtons.Left && e.Y < captionHeight)
                Collapsed = !collapsed;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, captionHeight);
            // The gradient brush throws on an empty rectangle, so nothing is drawn while the
            // caption has no area.
            if (caption.Width <= 0 || caption.Height <= 0) return;
            using (Brush brush = new LinearGradientBrush(caption, Color.White, Color.FromArgb(199, 211, 247), LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(brush, caption);
            using (Font bold = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, (collapsed ? "+ " : "- ") + Text, bold, caption,
                    Color.FromArgb(33, 93, 198), TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }
    }
}
