using System.Drawing;
using Framework.Kernel;

namespace Loadometer.Properties
{
    /// <summary>
    /// The reader's button images (a32 on the stop button, start on the start button), taken from the
    /// client's image resources; an image that is not shipped gives a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap a32 { get { return ResourceService.GetBitmap("Loadometer.a32"); } }

        internal static Bitmap start { get { return ResourceService.GetBitmap("Loadometer.start"); } }
    }
}
