using System.Drawing;

namespace Ixmetor.BarcodeLabelDesigner.Properties
{
    /// <summary>The designer's toolbar images, from the program's images (blank ones when they are
    /// not there).</summary>
    internal static class Resources
    {
        static Image Get(string name) { return Framework.Kernel.ResourceService.GetBitmap(name); }

        internal static Image 新建 { get { return Get("新建"); } }
        internal static Image 打开 { get { return Get("打开"); } }
        internal static Image 保存 { get { return Get("保存"); } }
        internal static Image save_as { get { return Get("save_as"); } }
        internal static Image print_preview { get { return Get("print_preview"); } }
        internal static Image print16 { get { return Get("print16"); } }
        internal static Image TOOLSMALL { get { return Get("TOOLSMALL"); } }
        internal static Image 退出 { get { return Get("退出"); } }
    }
}
