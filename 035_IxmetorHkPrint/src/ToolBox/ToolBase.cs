using System;
using System.Drawing;
using System.Windows.Forms;
using Ixmetor.Hk.Print.ShapeItem;

namespace Ixmetor.Hk.Print.ToolBox
{
    /// <summary>
    /// A tool of the designer: while it is the active tool, the designer hands it the mouse, with the
    /// zoom taken out of the coordinates.
    /// </summary>
    public abstract class ToolBase
    {
        Cursor toolCursor = Cursors.Default;

        public Cursor ToolCursor { get { return toolCursor; } set { toolCursor = value; } }

        public virtual void OnMouseDown(PrnFormatDesigner designer, MouseEventArgs e) { }

        public virtual void OnMouseMove(PrnFormatDesigner designer, MouseEventArgs e) { }

        public virtual void OnMouseUp(PrnFormatDesigner designer, MouseEventArgs e) { }

        /// <summary>Puts the shape on top as the only selected one; once the mouse is up the
        /// designer goes back to the pointer.</summary>
        protected void AddNewObject(PrnFormatDesigner designer, BaseShape shape)
        {
            designer.AddNewItem(shape);
        }
    }

    /// <summary>Shows a tool in the designer's toolbox, ordered by Order.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ToolAttribute : Attribute
    {
        readonly string imageResourceName;

        public ToolAttribute(string description, string imageResourceName)
        {
            Description = description;
            this.imageResourceName = imageResourceName;
        }

        public string Description { get; private set; }

        public int Order { get; set; }

        public string ImageTransparentColorName { get; set; }

        /// <summary>The button image, from the program's images (a blank one when it is not there).</summary>
        public Image TooBoxImage
        {
            get { return Framework.Kernel.ResourceService.GetBitmap(imageResourceName); }
        }
    }
}
