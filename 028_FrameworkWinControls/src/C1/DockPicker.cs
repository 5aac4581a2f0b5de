/*
 * Wraps the Windows Forms design-time DockEditor in a UITypeEditorControl for use as a picker.
 */
using System.Windows.Forms.Design;

namespace Framework.WinControls.C1
{
    [System.ComponentModel.DesignerCategory("code")]
    public class DockPicker : UITypeEditorControl
    {
        public DockPicker()
            : base(new DockEditor(), true)
        {
        }
    }
}
