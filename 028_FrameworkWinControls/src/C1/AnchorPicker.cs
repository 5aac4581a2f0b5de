/*
 * Wraps the Windows Forms design-time AnchorEditor in a UITypeEditorControl for use as a picker.
 */
using System.Windows.Forms.Design;

namespace Framework.WinControls.C1
{
    [System.ComponentModel.DesignerCategory("code")]
    public class AnchorPicker : UITypeEditorControl
    {
        public AnchorPicker()
            : base(new AnchorEditor(), true)
        {
        }
    }
}
