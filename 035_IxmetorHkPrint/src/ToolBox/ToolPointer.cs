namespace Ixmetor.Hk.Print.ToolBox
{
    /// <summary>The selection tool: selects, moves and sizes shapes. Being first in the toolbox it is
    /// the default tool.</summary>
    [Tool("选择", "Resources.pointer.png", Order = 0)]
    public class ToolPointer : ToolBase
    {
        public override void OnMouseDown(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            designer.PointerDown(e);
        }

        public override void OnMouseMove(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            designer.PointerMove(e);
        }

        public override void OnMouseUp(PrnFormatDesigner designer, System.Windows.Forms.MouseEventArgs e)
        {
            designer.PointerUp(e);
        }
    }
}
