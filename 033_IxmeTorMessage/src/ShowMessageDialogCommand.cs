/*
 * Opens a new message dialog modally, so Run blocks until the user closes it.
 */
using System.Windows.Forms;
using Framework.ClientComponents;
using Framework.Kernel;

namespace IxmeTor.Message
{
	public class ShowMessageDialogCommand : AbstractCommand
	{
		public override void Run()
		{
			MessageDialog dlg = new MessageDialog();
			dlg.ShowDialog();
		}
	}
}
