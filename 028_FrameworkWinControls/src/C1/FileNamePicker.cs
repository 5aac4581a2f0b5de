/*
 * Wraps the design-time FileNameEditor in a UITypeEditorControl for use as a picker.
 */
using System.Windows.Forms.Design;

namespace Framework.WinControls.C1
{
   [System.ComponentModel.DesignerCategory("code")] 
	public class FileNamePicker : UITypeEditorControl
	{
        public FileNamePicker()
			: base(new FileNameEditor(),true )
		{
		}
	}
}
