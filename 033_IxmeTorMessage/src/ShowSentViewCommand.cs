/*
 * Shows the Sent-category message view, reusing an open view with the same title; because the
 * lookup matches on title only, any such view gets its category set to Sent.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Message
{
	public class ShowSentViewCommand : AbstractCommand
	{
		public override void Run()
		{
			using (WaitCursor cursor = new WaitCursor())
			{
				OutlookStyleView view = GetActiveView.GetView<OutlookStyleView>("已发送") as OutlookStyleView;
				if (view != null)
				{
					view.WorkbenchWindow.SelectWindow();
					view.Type = MessageCategory.Sent;
				}
				else
				{
					view = new OutlookStyleView("已发送", MessageCategory.Sent);
					WorkbenchSingleton.Workbench.ShowView(view);
				}
			}
		}
	}
}
