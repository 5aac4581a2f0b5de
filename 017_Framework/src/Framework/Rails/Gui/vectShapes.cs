using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Ixmetor.DrawShapeLib.ShapeItem;

namespace Framework.Rails.Gui
{
    /// <summary>A function flow chart: 038's boxes (RelationRectangle) and the arrows (ArrowLine) between them; kept as a binary file.</summary>
    [Serializable]
    public class Shapes : ShapeCollection
    {
        /// <summary>After reading from a file: nothing is selected (the boxes keep their arrows, as RelationRectangle stores them).</summary>
        public void afterLoad()
        {
            UnSelectAll();
        }
    }

    /// <summary>The flow chart surface: in EditMode the shapes are selected, moved and sized with the mouse; in RunMode only shown.</summary>
    public class vectShapes : PrnFormatDesigner
    {
        VectShapMode imageMode;
        int dX, dY;

        public vectShapes()
        {
            Items = new Shapes();
            SmoothingMode = SmoothingMode.AntiAlias;
        }

        public Shapes FuncShape
        {
            get { return (Shapes)Items; }
            set { Items = value ?? new Shapes(); }
        }

        public VectShapMode ImageMode
        {
            get { return imageMode; }
            set { imageMode = value; AllowEditable = CanSelectItem = IsDrawSelectRectangle = value == VectShapMode.EditMode; Invalidate(); }
        }

        /// <summary>Draws the frame of the sheet (A4 unless PageSize says otherwise).</summary>
        public bool A4 { get; set; }

        /// <summary>Moves the whole chart right by the change, in millimetres.</summary>
        public int dx { get { return dX; } set { foreach (BaseShape s in Items) s.Move(value - dX, 0); dX = value; Invalidate(); } }

        /// <summary>Moves the whole chart down by the change, in millimetres.</summary>
        public int dy { get { return dY; } set { foreach (BaseShape s in Items) s.Move(0, value - dY); dY = value; Invalidate(); } }

        /// <summary>Above 0 the 5 mm grid is drawn.</summary>
        public int gridSize { get { return ShowGrid ? 5 : 0; } set { ShowGrid = value > 0; Invalidate(); } }

        /// <summary>Shows the mouse position on the page.</summary>
        public bool ShowDebug { get { return IsDrawMousePosition; } set { IsDrawMousePosition = value; } }

        public new float Zoom { get { return base.Zoom.X; } set { base.Zoom = new PointF(value, value); } }

        public SmoothingMode SmoothingMode { get; set; }
        public CompositingQuality CompositingQuality { get; set; }
        public InterpolationMode InterpolationMode { get; set; }
        public TextRenderingHint TextRenderingHint { get; set; }

        public void redraw(bool all)
        {
            if (all) Refresh(); else Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode;
            e.Graphics.CompositingQuality = CompositingQuality;
            e.Graphics.InterpolationMode = InterpolationMode;
            e.Graphics.TextRenderingHint = TextRenderingHint;
            base.OnPaint(e);
            if (A4)
                using (Pen pen = new Pen(Color.Gray, 0)) e.Graphics.DrawRectangle(pen, 0, 0, ShownPageSize.Width, ShownPageSize.Height);
        }
    }
}
