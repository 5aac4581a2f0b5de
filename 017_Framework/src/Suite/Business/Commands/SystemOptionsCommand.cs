/*
 * Shows the options dialog modally: a ConfigOptions is built from a property set read from
 * PropertyService, with a new Properties passed as the fallback, and the add-in tree's config
 * dialog node, then made resizable at 700 by 560, owned by the workbench, and disposed when
 * closed.
 */
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.Kernel;

namespace Suite.Business.Commands
{
	/// <summary>
	/// Description of SystemOptionsCommand.
	/// </summary>
	public class SystemOptionsCommand : AbstractCommand
	{
		public override void Run()
		{
			using(TreeViewOptions optionsDialog = new ConfigOptions(
				PropertyService.Get("Framework.TextEditor.Document.Document.DefaultDocumentAggregatorProperties",new Framework.Kernel.Properties()), 
				AddInTree.GetTreeNode("/Framework/Dialogs/ConfigDialog")))
			{
				optionsDialog.Icon = ResourceService.GetIcon("Icons.16x16.Main");
				optionsDialog.FormBorderStyle = FormBorderStyle.Sizable;
				optionsDialog.MaximizeBox = true;
                optionsDialog.Size = new System.Drawing.Size(700,560);
				// The cast goes through object so it compiles whatever the Workbench's declared
				// type is; it succeeds at run time only if the workbench is a Form.
				optionsDialog.Owner = (Form)(object)WorkbenchSingleton.Workbench;
				optionsDialog.ShowDialog(WorkbenchSingleton.MainForm);
			}
		}
	}
}
