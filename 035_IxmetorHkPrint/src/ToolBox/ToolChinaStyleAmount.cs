/*
 * Tool that, on mouse down, converts the click from pixels through
 * CommonSettings.PixelConvertMillimeter and adds a 1 by 1 DrawChinaStyleAmount there, while
 * dragging and mouse-up behaviour come from ToolText.
 */
using Ixmetor.Hk.Print.ShapeItem;

namespace Ixmetor.Hk.Print.ToolBox
{
    [Tool("中文金额", "Resources.RMB.GIF", Order = 12, ImageTransparentColorName = "White")]
    public class ToolChinaStyleAmount : ToolText
    {
        /// <summary>
        /// The base ToolText constructor still runs first, so this tool also gets the Cross cursor.
        /// </summary>
        public ToolChinaStyleAmount()
        {
        }
        public override void OnMouseDown(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.PointF p = new System.Drawing.PointF(e.X, e.Y);
            using (System.Drawing.Graphics g = designer.CreateGraphics())
            {
                p = CommonSettings.PixelConvertMillimeter(g, p);
            }
            base.AddNewObject(designer, new DrawChinaStyleAmount(p.X, p.Y, 1, 1));
        }
    }
}
