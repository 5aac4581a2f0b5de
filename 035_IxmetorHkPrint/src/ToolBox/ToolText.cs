/*
 * Text tool, also the base of ToolChinaStyleAmount: mouse down adds a 1 by 1 DrawText at the
 * converted click point, a left-button drag moves handle 8 of Items[0], and mouse up stores
 * Items[0] as the designer's SelectDrawText.
 */
using Ixmetor.Hk.Print.ShapeItem;

namespace Ixmetor.Hk.Print.ToolBox
{
    [Tool("文本", "Resources.字体.ico", Order = 3)]
    public class ToolText : ToolBase
    {
        public ToolText()
        {
            ToolCursor = System.Windows.Forms.Cursors.Cross;
        }
        public override void OnMouseDown(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.PointF p = new System.Drawing.PointF(e.X, e.Y);
            using (System.Drawing.Graphics g = designer.CreateGraphics())
            {
                p = CommonSettings.PixelConvertMillimeter(g, p);
            }
            base.AddNewObject(designer, new DrawText(p.X, p.Y, 1, 1));
        }
        public override void OnMouseMove(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.PointF p = new System.Drawing.PointF(e.X, e.Y);
            using (System.Drawing.Graphics g = designer.CreateGraphics())
            {
                p = CommonSettings.PixelConvertMillimeter(g, p);
            }
            designer.Cursor = this.ToolCursor;
            // Moves without the left button only set the cursor.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                designer.Items[0].MoveHandleTo(p, 8);
                designer.Refresh();
            }
        }
        public override void OnMouseUp(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            // The as cast gives null when Items[0] is not a DrawText, so SelectDrawText is then
            // cleared.
            designer.SelectDrawText = designer.Items[0] as DrawText;
        }
    }
}
