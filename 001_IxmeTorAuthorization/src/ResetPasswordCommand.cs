/*
 * Calls ResetPassword on the active view's control only when that control is an Authorization
 * instance, and otherwise does nothing.
 */
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Authorization
{
	public class ResetPasswordCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			IWorkbenchWindow window = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
			Authorization _auth = window == null ? null : (window.ActiveViewContent.Control as Authorization);
			if (_auth != null)
				_auth.ResetPassword();		
		}
	}
}
