/*
 * Declares what a barcode implementation exposes: its value, size, ratio, rectangle, text
 * placement and rotation. It also declares one call that draws the barcode on a Graphics and one
 * that reports the rectangle it takes.
 */
using System.Drawing;

namespace Ixmetor.Hk.Print.BarCode
{
    /// <summary>A barcode drawn from BarcodeValue into BarcodeRect, in millimetres.</summary>
    internal interface IBarcode
    {
        float BarcodeHeight { get; set; }
        float BarcodeWeight { get; set; }
        RectangleF BarcodeRect { get; set; }
        string BarcodeValue { get; set; }
        bool IsShowText { get; set; }
        bool ShowTextOnTop { get; set; }
        Font ValueTextFont { get; set; }
        BarcodeTextAlign barcodeTextAlign { get; set; }
        BarcodeRotation barcodeRotation { get; set; }
        float BarcodeRatio { get; set; }
        void CreateBarcode(Graphics g);
        RectangleF GetBarcodeRectangle(Graphics g);
    }
}
