/*
 * Builds a fixed-size password dialog in code. The constructor reads the user's row once and keeps
 * its number, which the service call later uses to identify the user. It then lays out four
 * caption and field pairs in rows 30 pixels apart. OnOk runs for the OK button and for Enter
 * through AcceptButton. It first compares the two new-password boxes locally, then passes number,
 * old and new password to IUserService. An empty or null result closes the dialog with OK; any
 * other text becomes a status-bar error and the dialog stays open.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Framework;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Framework.Kernel;

namespace IxmeTor.Authorization
{
	/// <summary>
	/// A user changes his own password: the old one once, the new one twice. IUserService checks
	/// the old one; an error stays in the status bar and keeps the dialog open.
	/// </summary>
	internal class ChangePasswordDialog : Form
	{
		/// <summary>
		/// The service identifies the user by this number, not by the userId the dialog was opened
		/// with.
		/// </summary>
		readonly string number;
		readonly TextBox textBoxOld = new TextBox { Name = "textBoxOld", UseSystemPasswordChar = true };
		readonly TextBox textBoxPassword = new TextBox { Name = "textBoxPassword", UseSystemPasswordChar = true };
		readonly TextBox textBoxPasswordComf = new TextBox { Name = "textBoxPasswordComf", UseSystemPasswordChar = true };

		public ChangePasswordDialog(int userId)
		{
			// Rows[0] requires Find(userId) to return the row; with no row this indexer throws
			// before the form is built.
			DataRow user = new ActiveRecordset("user").Find(userId).Tables["user"].Rows[0];
			number = user["number"].ToString();
			Text = "修改密码";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(300, 170);
			string[] labels = { "用户", "原密码", "新密码", "确认新密码" };
			// The first field is a plain label showing number(name). Its 3-pixel top padding lines
			// its text up with the caption beside it.
			Control[] fields = { new Label { Text = string.Format("{0}({1})", user["number"], user["name"]), Padding = new Padding(0, 3, 0, 0) }, textBoxOld, textBoxPassword, textBoxPasswordComf };
			for (int i = 0; i < fields.Length; i++) {
				Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + i * 30), AutoSize = true });
				// Example: for i=2 (new password) the caption sits at y=75 and the box at y=72.
				// Boxes sit three pixels higher so the texts line up.
				fields[i].Location = new Point(95, 12 + i * 30);
				fields[i].Width = 190;
				Controls.Add(fields[i]);
			}
			Button buttonOk = new Button { Name = "buttonOk", Text = StringParser.Parse("${res:Global.OKButtonText}"), Location = new Point(129, 135) };
			// Cancel closes the form by its DialogResult alone. OK has no DialogResult, so the
			// form only closes when OnOk sets one.
			Button buttonCancel = new Button { Name = "buttonCancel", Text = StringParser.Parse("${res:Global.CancelButtonText}"), Location = new Point(210, 135), DialogResult = DialogResult.Cancel };
			buttonOk.Click += OnOk;
			Controls.Add(buttonOk);
			Controls.Add(buttonCancel);
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
		}

		void OnOk(object sender, EventArgs e)
		{
			// A mismatch stops here, before the service is called, so the old password is not
			// checked in that case.
			if (textBoxPassword.Text != textBoxPasswordComf.Text) {
				StatusBarService.SetMessage("${res:SystemManager.User.ChangePassword.InputError}", MessageType.Error);
				return;
			}
			string result = ServiceRepository.Instance.GetService<IUserService>().ChangePassword(number, textBoxOld.Text, textBoxPassword.Text);
			if (string.IsNullOrEmpty(result))
				DialogResult = DialogResult.OK;
			else
				StatusBarService.SetMessage(result, MessageType.Error);
		}
	}
}
