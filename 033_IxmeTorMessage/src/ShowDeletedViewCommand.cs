/*
 * Shows the Deleted-category message view under a wait cursor, which is disposed when the block
 * exits.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Message
{
	public class ShowDeletedViewCommand : AbstractCommand
	{
		public override void Run()
		{
			using (WaitCursor cursor = new WaitCursor())
			{
				OutlookStyleView view = GetActiveView.GetView<OutlookStyleView>("已删除") as OutlookStyleView;
				if (view != null)
				{
					view.WorkbenchWindow.SelectWindow();
					// Sets the category again on a reused view, matching what a new view gets at
					// construction.
					view.Type = MessageCategory.Deleted;
				}
				else
				{
					view = new OutlookStyleView("已删除", MessageCategory.Deleted);
					WorkbenchSingleton.Workbench.ShowView(view);
				}
			}
		}
	}
}
