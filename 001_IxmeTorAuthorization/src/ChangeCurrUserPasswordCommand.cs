/*
 * Opens the password dialog for the user whose id is parsed from ${UserId}, and posts an info
 * status message only when the dialog returns OK.
 */
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Authorization
{
	public class ChangeCurrUserPasswordCommand : AbstractCommand
	{
		public override void Run()
		{
			// int.Parse throws unless ${UserId} expands to an integer string.
			using (ChangePasswordDialog dlg = new ChangePasswordDialog(int.Parse(StringParser.Parse("${UserId}")))) {
				if (dlg.ShowDialog() == DialogResult.OK) {
					StatusBarService.SetMessage(StringParser.Parse("${res:SystemManager.ChanagePassword.ChangePasswordSuccess}"), MessageType.Info);
				}
			}
		}
	}
}
