using System.Drawing.Design;

namespace IxmeTor.SystemConfig
{
	/// <summary>
	/// Host of the pickers' designer editors in a settings cell: the control library's editor host.
	/// </summary>
	[System.ComponentModel.DesignerCategory("code")]
	public class UITypeEditorControl : Framework.WinControls.C1.UITypeEditorControl
	{
		public UITypeEditorControl(UITypeEditor editor, bool allowTyping) : base(editor, allowTyping) { }
	}
}

// Named by the using lines of two panels; none of its types is used.
namespace Framework.Kernel.CommonLib
{
}
