/*
 * Shows the Inbox-category message view: an open view with the same title is reused and brought to
 * the front, otherwise a new one is created and shown.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Message
{
	public class ShowInboxViewCommand : AbstractCommand
	{
		public override void Run()
		{
			using (WaitCursor cursor = new WaitCursor())
			{
				OutlookStyleView view = GetActiveView.GetView<OutlookStyleView>("已收到") as OutlookStyleView;
				if (view != null)
				{
					view.WorkbenchWindow.SelectWindow();
					view.Type = MessageCategory.Inbox;
				}
				else
				{
					view = new OutlookStyleView("已收到", MessageCategory.Inbox);
					WorkbenchSingleton.Workbench.ShowView(view);
				}
			}
		}
	}
}
