/*
 * Runs by opening the basic data import wizard form as a modal dialog.
 */
using Framework.ActiveRecord;
using Framework.Kernel;
using Ixmetor.BasicDataImport.Gui;

namespace Ixmetor.BasicDataImport
{
	public class ShowImportFormCommand : AbstractCommand
	{
		public override void Run()
		{
            BasicDataImportWizardForm f = new BasicDataImportWizardForm();
            // ShowDialog blocks Run until the user closes the wizard.
            f.ShowDialog();
            
		}
	}
}
