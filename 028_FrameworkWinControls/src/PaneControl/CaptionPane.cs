/*
 * A caption strip that paints itself. Each property setter invalidates, and OnPaint clears to the
 * active or inactive caption system colours, then draws the text left-aligned and ellipsized.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.WinControls.PaneControl
{
    /// <summary>
    /// The caption bar of a ViewPane: shows Caption in the active caption colours while Active (when
    /// AllowActive), else in the inactive ones.
    /// </summary>
    public class CaptionPane : Control
    {
        bool active;
        bool allowActive;

        public CaptionPane()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            // Six pixels taller than one line of text, set once here; a later Font change does not
            // resize it.
            Height = Font.Height + 6;
        }

        public bool AllowActive
        {
            get { return allowActive; }
            set { allowActive = value; Invalidate(); }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; Invalidate(); }
        }

        public string Caption
        {
            get { return Text; }
            set { Text = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Active alone is not enough: with AllowActive false the pane always paints as
            // inactive.
            bool on = active && allowActive;
            e.Graphics.Clear(on ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, on ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            base.OnPaint(e);
        }
    }
}
