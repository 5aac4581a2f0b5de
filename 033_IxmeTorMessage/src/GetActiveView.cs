/*
 * Finds an open view of type T whose title matches exactly, checking the active window's view
 * first and then every view content; returns null when nothing matches.
 */
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Message
{
	class GetActiveView
	{
		public static object GetView<T>(string title)
			where T : AbstractViewContent
		{
			IWorkbenchWindow window = WorkbenchSingleton.Workbench.ActiveWorkbenchWindow;
			if (window != null)
			{
				T view = window.ActiveViewContent as T;
				if (view != null && view.TitleName == title)
				{
					return view;
				}
			}
			// Reached when no window is active or the active view differs in type or title.
			foreach (IViewContent content in WorkbenchSingleton.Workbench.ViewContentCollection)
			{
				T view = content as T;
				if (view != null && view.TitleName == title)
				{
					return view;
				}
			}
			return null;
		}
	}
}
