/*
 * Line tool: mouse down converts the click point with CommonSettings.PixelConvertMillimeter and
 * adds a DrawLine, and moves with the left button held drag handle 2 of Items[0] to the cursor,
 * redrawing each time.
 */
using Ixmetor.Hk.Print.ShapeItem;

namespace Ixmetor.Hk.Print.ToolBox
{
    [Tool("直线", "Resources.line.png", Order = 1)]
    public class ToolLine : ToolBase
    {
        public ToolLine()
        {
            ToolCursor = System.Windows.Forms.Cursors.Cross;
        }
        public override void OnMouseDown(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            // The Graphics from designer.CreateGraphics is only needed for the conversion and is
            // disposed right after it.
            System.Drawing.PointF p = new System.Drawing.PointF(e.X, e.Y);
            using (System.Drawing.Graphics g = designer.CreateGraphics())
            {
                p = CommonSettings.PixelConvertMillimeter(g, p);
            }
            // The end point starts one unit to the right of the start: a click converted to (10,
            // 20) gives a line from (10, 20) to (11, 20).
            base.AddNewObject(designer, new DrawLine(new System.Drawing.PointF(p.X, p.Y),
                new System.Drawing.PointF(p.X + 1, p.Y)));
        }
        public override void OnMouseMove(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.PointF p = new System.Drawing.PointF(e.X, e.Y);
            using (System.Drawing.Graphics g = designer.CreateGraphics())
            {
                p = CommonSettings.PixelConvertMillimeter(g, p);
            }
            // The cursor is set on every move, whether a button is pressed or not.
            designer.Cursor = this.ToolCursor;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Items[0] is taken as the line being dragged; its handle 2 follows the cursor.
                designer.Items[0].MoveHandleTo(new System.Drawing.PointF(p.X, p.Y), 2);
                designer.Refresh();
            }
        }
    }
}
