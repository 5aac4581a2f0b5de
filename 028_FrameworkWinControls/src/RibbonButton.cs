using System.Drawing;
using System.Windows.Forms;

namespace Framework.WinControls
{
    /// <summary>
    /// A ribbon item with a caption: the Image and the Text each placed by their alignment (as the
    /// status buttons lay them out: image left, text right; or image over text). A flat button draws
    /// its frame only while the mouse is over it or it is pressed; a disabled one is drawn grey.
    /// </summary>
    public class RibbonButton : RibbonItem
    {
        bool hot;

        public RibbonButton()
        {
            ImageAlign = ContentAlignment.MiddleLeft;
            TextAlign = ContentAlignment.MiddleRight;
        }

        public ContentAlignment ImageAlign { get; set; }

        public ContentAlignment TextAlign { get; set; }

        public bool IsFlat { get; set; }

        protected override void OnMouseEnter(System.EventArgs e) { hot = true; Invalidate(); base.OnMouseEnter(e); }

        protected override void OnMouseLeave(System.EventArgs e) { hot = false; Invalidate(); base.OnMouseLeave(e); }

        protected override void OnTextChanged(System.EventArgs e) { Invalidate(); base.OnTextChanged(e); }

        protected override void OnEnabledChanged(System.EventArgs e) { Invalidate(); base.OnEnabledChanged(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle area = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            if (Image != null)
            {
                Size size = new Size(System.Math.Min(Image.Width, area.Width), System.Math.Min(Image.Height, area.Height));
                Rectangle place = Place(area, size, ImageAlign);
                if (Enabled) e.Graphics.DrawImage(Image, place);
                else ControlPaint.DrawImageDisabled(e.Graphics, Image, place.X, place.Y, BackColor);
            }
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
            Size text = TextRenderer.MeasureText(e.Graphics, Text, Font, area.Size, flags);
            TextRenderer.DrawText(e.Graphics, Text, Font, Place(area, text, TextAlign), Enabled ? ForeColor : SystemColors.GrayText, flags);
            if (IsPressed) ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
            else if (!IsFlat || hot && Enabled) ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.RaisedInner);
        }

        /// <summary>A box of that size in the area, where the alignment puts it.</summary>
        static Rectangle Place(Rectangle area, Size size, ContentAlignment align)
        {
            int x = area.Left, y = area.Top;
            if ((align & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) x += (area.Width - size.Width) / 2;
            else if ((align & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) x = area.Right - size.Width;
            if ((align & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) y += (area.Height - size.Height) / 2;
            else if ((align & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) y = area.Bottom - size.Height;
            return new Rectangle(new Point(x, y), size);
        }
    }
}
