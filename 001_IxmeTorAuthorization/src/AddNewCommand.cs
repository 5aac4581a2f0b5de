/*
 * Calls NewRecord on the active view's control when that control implements IModifable, and does
 * nothing when there is no window or no such control.
 */
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Authorization
{
	public class AddNewCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			IWorkbenchWindow window = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
			IModifable _mod = window == null ? null : (window.ActiveViewContent.Control as IModifable);
			if (_mod != null)
				_mod.NewRecord();
		}
	}
}
