using System;
using System.Drawing;
using Ixmetor.Hk.Print.ShapeItem;

namespace Ixmetor.Hk.Print.IO
{
    /// <summary>
    /// What a *.PrintTemplate file holds: the shapes, the paper (millimetres, upright) and its
    /// orientation, and the printer. Width and Height are the page as printed, in hundredths of an
    /// inch.
    /// </summary>
    [Serializable]
    public class ObjectSerializer2
    {
        public ObjectSerializer2(PrnFormatDesigner designer)
        {
            ItemList = designer.Items;
            PageSize = designer.PageSize;
            LandScape = designer.LandScape;
            PrinterConfig = designer.PrinterConfig;
        }

        public ShapeCollection ItemList { get; private set; }

        public SizeF PageSize { get; private set; }

        public bool LandScape { get; private set; }

        public PrinterConfig PrinterConfig { get; private set; }

        public int Width { get { return HundredthsOfInch(LandScape ? PageSize.Height : PageSize.Width); } }

        public int Height { get { return HundredthsOfInch(LandScape ? PageSize.Width : PageSize.Height); } }

        static int HundredthsOfInch(float mm)
        {
            return (int)Math.Round(mm / 0.254f);
        }
    }
}
