/*
 * Tool that places a DrawGrid2: mouse down adds one at the converted click point with size 1 by 1,
 * and a move with the left button held drags handle 8 of Items[0] to the cursor and redraws.
 */
using Ixmetor.Hk.Print.ShapeItem;

namespace Ixmetor.Hk.Print.ToolBox
{
    [Tool("表格", "Resources.表格.bmp", Order = 10, ImageTransparentColorName="White")]
    public class ToolGrid : ToolBase
    {
        public ToolGrid()
        {
            ToolCursor = System.Windows.Forms.Cursors.Cross;
        }
        public override void OnMouseDown(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            // When Items.HasOneDrawGrid() is true, no further grid is added here.
            if (designer.Items.HasOneDrawGrid())
                return;
            System.Drawing.PointF p = new System.Drawing.PointF(e.X, e.Y);
            using (System.Drawing.Graphics g = designer.CreateGraphics())
            {
                p = CommonSettings.PixelConvertMillimeter(g, p);
            }
            base.AddNewObject(designer, new DrawGrid2(p.X, p.Y, 1, 1));
        }
        public override void OnMouseMove(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            // The same check returns before the cursor is set or any handle is moved.
            if (designer.Items.HasOneDrawGrid())
                return;
            System.Drawing.PointF p = new System.Drawing.PointF(e.X, e.Y);
            using (System.Drawing.Graphics g = designer.CreateGraphics())
            {
                p = CommonSettings.PixelConvertMillimeter(g, p);
            }
            designer.Cursor = this.ToolCursor;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                System.Drawing.PointF p2 = new System.Drawing.PointF(
                    p.X, p.Y);
                // The point is in converted units, not the raw pixels from e; handle 8 of the
                // first item follows it, and Refresh redraws the designer.
                designer.Items[0].MoveHandleTo(p2, 8);
                designer.Refresh();
            }
        }
    }
}
