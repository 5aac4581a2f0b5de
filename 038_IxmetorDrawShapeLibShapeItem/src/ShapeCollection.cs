using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixmetor.DrawShapeLib.ShapeItem
{
    /// <summary>The shapes of a page; the first one lies on top.</summary>
    [Serializable]
    public class ShapeCollection : List<BaseShape>
    {
        public void UnSelectAll()
        {
            foreach (BaseShape shape in this) shape.Selected = false;
        }

        /// <summary>Draws from the last shape to the first; printDC leaves out the selection marks.</summary>
        public void Draw(Graphics g, bool printDC)
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                this[i].Draw(g);
                if (!printDC && this[i].Selected) this[i].DrawDashRect(g);
            }
        }
    }
}
