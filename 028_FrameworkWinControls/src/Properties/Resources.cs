using System.Drawing;
using Framework.Kernel;

namespace Framework.WinControls.Properties
{
    /// <summary>
    /// The library's pictures, taken from the client's resource images (a blank picture where the
    /// client ships none): the red-bill mark and the open-bill status.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap RedBill { get { return ResourceService.GetBitmap("BillStatus.RedBill"); } }

        internal static Bitmap open { get { return ResourceService.GetBitmap("BillStatus.Open"); } }
    }
}
