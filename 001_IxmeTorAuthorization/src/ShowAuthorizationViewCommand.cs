/*
 * Creates a new Authorization control, wraps it in a view whose title comes from a resource
 * string, and shows that view in the workbench.
 */
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Authorization
{
	public class ShowAuthorizationViewCommand : AbstractCommand
	{
		public override void Run()
		{
			Authorization authPanel = new Authorization();
			
			DefaultViewContent content = new DefaultViewContent("${res:SystemManager.AuthorizationPanel.Title}", authPanel);
			WorkbenchSingleton.Workbench.ShowView(content);
		}
	}
}
