/*
 * Assigns a FlagsEditor to the inherited Editor property and keeps a reference to it, so FlagsType
 * reads and writes pass straight through to that editor.
 */
using System;
using System.Windows.Forms.Design;

namespace Framework.WinControls.C1
{
   [System.ComponentModel.DesignerCategory("code")] 
	public class FlagsPicker : UITypeEditorControl
	{
		FlagsEditor editor;

		public FlagsPicker()
		{
			editor = new FlagsEditor();
			this.Editor = editor;
		}

		public Type FlagsType
		{
			get
			{
				return editor.FlagsType;
			}

			set
			{
				editor.FlagsType = value;
			}
		}
	}
}
