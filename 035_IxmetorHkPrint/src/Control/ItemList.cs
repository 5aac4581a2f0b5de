using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixmetor.Hk.Print.ShapeItem;

namespace Ixmetor.Hk.Print.Control
{
    /// <summary>The shapes of the designer by icon and name, in the order of DrawItems, so an index
    /// of the list is an index of the shapes. A selection change is told only for a real item.</summary>
    public class ItemList : ListBox
    {
        ShapeCollection drawItems;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ShapeCollection DrawItems
        {
            get { return drawItems; }
            set
            {
                drawItems = value;
                BeginUpdate();
                Items.Clear();
                if (value != null)
                    foreach (Ixmetor.DrawShapeLib.ShapeItem.BaseShape shape in value) Items.Add(shape.Name);
                EndUpdate();
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndex >= 0) base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                BaseShape shape = drawItems != null && e.Index < drawItems.Count ? drawItems[e.Index] as BaseShape : null;
                Image icon = shape != null ? shape.IconImage : null;
                if (icon != null) e.Graphics.DrawImage(icon, e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
                using (Brush brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, brush, e.Bounds.X + 22, e.Bounds.Y + (e.Bounds.Height - e.Font.Height) / 2);
            }
            e.DrawFocusRectangle();
        }
    }
}
