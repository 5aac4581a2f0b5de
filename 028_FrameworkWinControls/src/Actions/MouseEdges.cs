using System.Drawing;
using System.Windows.Forms;

namespace Framework.WinControls.Actions
{
    /// <summary>Drags the bottom edge: height only.</summary>
    class MouseBottom : MouseSize
    {
        public MouseBottom(int hitX, int hitY, Size size) : base(hitX, hitY, size) { }

        public override void Action(int screenX, int screenY, Form form)
        {
            form.Height = size.Height + (screenY - y);
            form.Invalidate();
        }
    }

    /// <summary>Drags the top edge: the bottom edge stays where it is.</summary>
    class MouseTop : MouseSize
    {
        public MouseTop(int hitX, int hitY, Size size) : base(hitX, hitY, size) { }

        public override void Action(int screenX, int screenY, Form form)
        {
            int bottom = form.Bottom;
            form.Height = size.Height - (screenY - y);
            form.Top = bottom - form.Height;
            form.Invalidate();
        }
    }
}
