using System.Drawing;
using Framework.Kernel;

namespace Framework.Rails.Properties
{
    /// <summary>The images of the Rails views, from the resource service by the same names.</summary>
    internal static class Resources
    {
        internal static Bitmap Note { get { return ResourceService.GetBitmap("Note"); } }
        internal static Bitmap Search_16x16 { get { return ResourceService.GetBitmap("Search_16x16"); } }
        internal static Bitmap add { get { return ResourceService.GetBitmap("add"); } }
        internal static Bitmap cross { get { return ResourceService.GetBitmap("cross"); } }
        internal static Bitmap edit_page { get { return ResourceService.GetBitmap("edit_page"); } }
    }
}
