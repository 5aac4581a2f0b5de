/*
 * Brings an open scheduler view with the matching title to the front, or else creates and shows
 * one, under a wait cursor.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Message
{
	public class ShowSchedulerViewCommand : AbstractCommand
	{
		public override void Run()
		{
			using (WaitCursor cursor = new WaitCursor())
			{
				XSchedulerView view = GetActiveView.GetView<XSchedulerView>("日历") as XSchedulerView;
				if (view != null)
				{
					view.WorkbenchWindow.SelectWindow();
				}
				else
				{
					view = new XSchedulerView("日历");
					WorkbenchSingleton.Workbench.ShowView(view);
				}
			}
		}
	}
}
