using System.Windows.Forms;

namespace Framework.WinControls
{
    /// <summary>The panel a popup's ribbon buttons sit on, each where it is placed.</summary>
    public class RibbonGallery : Panel
    {
    }
}
