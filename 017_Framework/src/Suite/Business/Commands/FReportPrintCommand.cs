/*
 * Toolbar and menu commands that find the active panel by interface or concrete type and pass the
 * action on to it, doing nothing when no matching panel is active. A submenu builder fills the
 * "new" split button from the "search_info" metadata returned by the rails service. It stores each
 * entry's JSON as the item's Tag. When an entry is clicked, or the active window shows a matching
 * view, the builder copies that entry's caption, image and JSON onto the split button.
 * NewRecordCommand later reads that Tag to decide which view to open.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.CommonLibrary;
using Framework.Print;
using Framework.Rails;
using Framework.Rails.Gui;
using Framework.Kernel;

namespace Suite.Business.Commands
{
    public class SaveRecordCommand : AbstractCommand
    {
        public override void Run()
        {
            // A null result means the active panel does not offer this capability, so the command
            // does nothing; every panel command below follows this pattern.
            IModifable vc = ViewContentHelper.GetActivePanel<IModifable>();
            if (vc != null)
            {
                vc.SaveRecord();
            }
        }
    }

    public class SaveAndNewRecordCommand : AbstractCommand
    {
        public override void Run()
        {
            IModifable vc = ViewContentHelper.GetActivePanel<IModifable>();
            if (vc != null)
            {
                // NewRecord runs only when SaveRecord reports success, so a failed save leaves the
                // user on the unsaved record instead of discarding it.
                if (vc.SaveRecord())
                {
                    vc.NewRecord();
                }
            }
        }
    }

    public class DeleteRecordCommand : AbstractCommand
    {
        public override void Run()
        {
            IModifable vc = ViewContentHelper.GetActivePanel<IModifable>();
            if (vc != null)
            {
                vc.DeleteRecord();
            }
        }
    }

    public class DuplicateRecordCommand : AbstractCommand
    {
        public override void Run()
        {
            IModifable vc = ViewContentHelper.GetActivePanel<IModifable>();
            if (vc != null)
            {
                vc.DuplicateRecord();
            }
        }
    }

    public class RefreshDataCommand : AbstractCommand
    {
        public override void Run()
        {
            // Refresh asks only for IDataBoundable, so a read-only panel can support it without
            // implementing IModifable.
            IDataBoundable vc = ViewContentHelper.GetActivePanel<IDataBoundable>();
            if (vc != null)
            {
                vc.RefreshData();
            }
        }
    }

    public class FilterCommand : AbstractCommand
    {
        public override void Run()
        {
            IFilterable vc = ViewContentHelper.GetActivePanel<IFilterable>();
            if (vc != null)
            {
                vc.Filter();
            }
        }
    }

    public class MoveNextCommand : AbstractCommand
    {
        public override void Run()
        {
            // The four navigation commands differ only in which INavigationable move they call.
            INavigationable navigationControl = ViewContentHelper.GetActivePanel<INavigationable>();
            if (navigationControl != null)
            {
                navigationControl.MoveNext();
            }
        }
    }

    public class MoveLastCommand : AbstractCommand
    {
        public override void Run()
        {
            INavigationable navigationControl = ViewContentHelper.GetActivePanel<INavigationable>();
            if (navigationControl != null)
            {
                navigationControl.MoveLast();
            }
        }
    }

    public class MovePreviousCommand : AbstractCommand
    {
        public override void Run()
        {
            INavigationable navigationControl = ViewContentHelper.GetActivePanel<INavigationable>();
            if (navigationControl != null)
            {
                navigationControl.MovePrevious();
            }
        }
    }

    public class MoveFirstCommand : AbstractCommand
    {
        public override void Run()
        {
            INavigationable navigationControl = ViewContentHelper.GetActivePanel<INavigationable>();
            if (navigationControl != null)
            {
                navigationControl.MoveFirst();
            }
        }
    }

    public class ReloadModelCommand : AbstractMenuCommand
    {

        public override void Run()
        {
            Framework.IRailsService svc;
            // The using block disposes the wait cursor even if InitializeRails throws.
            using (WaitCursor wait = new WaitCursor("重新加载模型...", DateTime.Now))
            {

                svc = Framework.ClientComponents.ServiceRepository.Instance.GetService<Framework.IRailsService>();
                svc.InitializeRails();

            }
        }
    }
    public class SearchItemQtyCount : AbstractCommand
    {

        public override void Run()
        {
            // Unlike the other commands, this one needs the concrete CardView type, so panels that
            // only implement the interfaces are ignored.
            Framework.Rails.Gui.CardView cdv = ViewContentHelper.GetActivePanel<Framework.Rails.Gui.CardView>();
            if (cdv != null)
            {
                cdv.ShowItemQtyMessage();
                
            }

        }
    }
    public class NewRecordCommand : AbstractCommand
    {
        public override void Run()
        {
            // Owner must be a ToolStripSplitButton. Its Tag is set by CreateNewMenuBuilder only
            // after an entry is clicked or a matching view becomes active. Until then it is null
            // and nothing opens.
            Nii.JSON.JSONObject item = (Nii.JSON.JSONObject)((ToolStripSplitButton)Owner).Tag;
            if (item != null)
            {
                // "_name" holds the metadata key that BuildSubmenu added to the entry, which is
                // the view name to show.
                Framework.Rails.ViewService.Show(item.optString("_name"));
            }
        }
    }

    public class CreateNewMenuBuilder : Framework.Kernel.ISubmenuBuilder
    {
        public CreateNewMenuBuilder()
        {
            // Each time the active window changes, the handler below can re-label the split button
            // to match the view now shown.
            Framework.Base.Gui.WorkbenchSingleton.Workbench.ActiveWorkbenchWindowChanged += Workbench_ActiveWorkbenchWindowChanged;
        }

        private void Workbench_ActiveWorkbenchWindowChanged(object sender, EventArgs e)
        {
            IWorkbench bench = sender as IWorkbench;
            IWorkbenchWindow bw = bench.ActiveWorkbenchWindow;
            // A window with no active view content, or content that is not an IAppletList, leaves
            // the button unchanged.
            if (bw == null)  return;
            IBaseViewContent vc = bw.ActiveViewContent;
            if (vc == null) return;

            IAppletList tv = vc.Control as IAppletList;
            if (tv != null)
            {
                // tmpItem is only used to reach the split button that owns the submenu, so no
                // syncing happens before BuildSubmenu has set it.
                if (tmpItem != null)
                {
                    ToolStripItemCollection items = ((ToolStripSplitButton)tmpItem.OwnerItem).DropDownItems;
                    foreach (ToolStripItem item in items)
                    {
                        ToolStripDropDownItem vItem = item as ToolStripDropDownItem;
                        // Matching is by item Name, which BuildSubmenu set to the metadata key.
                        // Separators are not ToolStripDropDownItems, so they are skipped here.
                        if (vItem != null && vItem.Name == tv.ViewName)
                        {
                            Nii.JSON.JSONObject sObj = (Nii.JSON.JSONObject)vItem.Tag; 
                            tmpItem.OwnerItem.Text = sObj.optString("caption");
                            // The image is replaced only when the entry names one; otherwise the
                            // button keeps its previous image.
                            if(!string.IsNullOrEmpty(sObj.optString("image")))
                                tmpItem.OwnerItem.Image = (System.Drawing.Image)ResourceService.GetBitmap(sObj.optString("image"));
                            tmpItem.OwnerItem.Tag = sObj;
                        }
                    }
                }
            }
        }

        private ToolStripItem tmpItem;
        public  ToolStripItem[] BuildSubmenu(Framework.Kernel.Codon codon, object owner)
        {
            Framework.IRailsService svc = Framework.ClientComponents.ServiceRepository.Instance.GetService<Framework.IRailsService>();

            ArrayList dateFilterMenuItems = new ArrayList();

            // If the service returns no "search_info", the builder returns null instead of an
            // empty array.
            Nii.JSON.JSONObject listObj = svc.Get("search", "search_info");

            if (listObj != null)
            {
                Nii.JSON.JSONObject sList = listObj.optJSONObject("searchs");
                // Entries are read by position. sList[i] gives the i-th key, which is then used to
                // fetch that entry's object.
                for (int i = 0; i < sList.Count; i++)
                {
                    String key = sList[i];
                    Nii.JSON.JSONObject sObj = sList.optJSONObject(key);

                    // A caption of exactly "-" becomes a separator with no Tag, Name or click
                    // handling.
                    if (sObj.optString("caption") == "-")
                    {
                        ToolStripSeparator separator = new ToolStripSeparator();
                        dateFilterMenuItems.Add(separator);
                        continue;
                    }
                    DropdownMenuItem dmi = new DropdownMenuItem(sObj.optString("caption"));
                    dmi.Name = key;
                    if (!string.IsNullOrEmpty(sObj.optString("image")))
                        dmi.Image = (System.Drawing.Image)ResourceService.GetBitmap(sObj.optString("image"));
                    // The key is put into the entry under "_name", and the result of put becomes
                    // the Tag. NewRecordCommand later reads that "_name" to open the view.
                    dmi.Tag = sObj.put("_name", key);
                    dmi.Description = sObj.optString("caption");
                    dateFilterMenuItems.Add(dmi);

                    // Only a real item at index 0 is remembered. For entries ["-", "order"], the
                    // separator hits continue first, so tmpItem is not set in that build.
                    if (i == 0) tmpItem = dmi;
                }
            }
            else
            {
                return null;
            }
            // Separators and menu items share the ToolStripItem base, so one typed array holds
            // both.
            return (ToolStripItem[])dateFilterMenuItems.ToArray(typeof(ToolStripItem));
        }

        private class DropdownMenuItem : MenuCommand
        {
            /// <summary>
            /// The caption goes through StringParser.Parse before it becomes the item text.
            /// </summary>
            public DropdownMenuItem(string text) : base(StringParser.Parse(text))
            {
                
            }
            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                try
                {
                    // Pending UI messages are processed first, so the dropdown can close before
                    // the view is opened.
                    Application.DoEvents();
                    Nii.JSON.JSONObject listObj = (Nii.JSON.JSONObject)this.Tag;
                    OwnerItem.Text = this.Text;
                    if (!string.IsNullOrEmpty(listObj.optString("image")))
                        OwnerItem.Image = (System.Drawing.Image)ResourceService.GetBitmap(listObj.optString("image"));
                    // Storing the entry JSON on the split button lets a later NewRecordCommand
                    // reopen this same view without using the dropdown.
                    OwnerItem.Tag = listObj;

                    // The view opens in the current window with {"id": 0} as its argument, and any
                    // failure is logged rather than raised to the click handler.
                    Framework.Rails.ViewService.Show(this.Name, new Nii.JSON.JSONObject().put("id", 0), Framework.Rails.ViewOpenType.CurrentWindow);
                }
                catch (Exception ex)
                {
                    LoggingService.Error(ex);
                }
            }

            
        }
    }

	public class ToDoCommand : Framework.Kernel.AbstractMenuCommand
	{
		public override void Run()
		{
			Framework.Kernel.MessageService.ShowMessage("TODO: Add Function ");
		}
	}

	public class PrintOptionsCommand : AbstractMenuCommand
	{
		public override void Run()
		{
            // PrintOptions, Preview and Print accept any panel implementing IReprotPrintable. The
            // Other* and list variants need the concrete DefaultView.
            IReprotPrintable vc = ViewContentHelper.GetActivePanel<IReprotPrintable>();
			if (vc != null)
			{
				vc.PrintOptions();
			}
		}
	}
	
	public class PreviewCommand : AbstractMenuCommand
	{
		public override void Run()
		{
            IReprotPrintable vc = ViewContentHelper.GetActivePanel<IReprotPrintable>();
			if (vc != null)
			{
				vc.Preview();
			}
		}
	}
	
	public class OtherPreviewCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			DefaultView vc = ViewContentHelper.GetActivePanel<DefaultView>();
			if (vc != null)
			{
				vc.PreviewDialog();
			}
		}
	}
	
	public class ListPreviewCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			DefaultView vc = ViewContentHelper.GetActivePanel<DefaultView>();
			if (vc != null)
			{
				// PrintSeriate is reached only through ListPreviewCommand, and only when the
				// active panel is a DefaultView.
				vc.PrintSeriate();
			}
		}
	}
	
	public class PrintCommand : AbstractMenuCommand
	{
		public override void Run()
		{
            IReprotPrintable vc = ViewContentHelper.GetActivePanel<IReprotPrintable>();
			if (vc != null)
			{
				vc.Print();
			}
		}
	}
	
	public class OtherPrintCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			DefaultView vc = ViewContentHelper.GetActivePanel<DefaultView>();
			if (vc != null)
			{
				vc.PrintDialog();
			}
		}
	}
	
	public class DesignCommand : AbstractMenuCommand
	{
		public override void Run()
		{
			// Design does not look at the active panel and runs even when no view is open.
			PrintService.Design();
		}
	}

}
