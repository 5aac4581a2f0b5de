using System;
using System.Data;
using System.Windows.Forms;

using Framework.Base.Gui;

namespace IxmeTor.Authorization
{
	/// <summary>
	/// The user and role authorization view: tabs with the users, the roles and the permission
	/// points. The record commands work on the tab shown; each tab reloads when it is shown.
	/// </summary>
	public class Authorization : UserControl, IModifable
	{
		readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
		readonly UserPanel userPanel = new UserPanel();

		public Authorization()
		{
			AddPanel("用户", userPanel);
			AddPanel("组/角色", new RolePanel());
			AddPanel("权限", new PermissionPanel());
			tabControl.SelectedIndexChanged += delegate { Current.RefreshData(); };
			Controls.Add(tabControl);
		}

		void AddPanel(string text, AuthorPanelBase panel)
		{
			panel.Dock = DockStyle.Fill;
			TabPage page = new TabPage(text);
			page.Controls.Add(panel);
			tabControl.TabPages.Add(page);
		}

		AuthorPanelBase Current {
			get { return (AuthorPanelBase)tabControl.SelectedTab.Controls[0]; }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Current.RefreshData();
		}

		/// <summary>Resets the password of the user selected on the users tab.</summary>
		public void ResetPassword()
		{
			DataRow row = userPanel.SelectedRow;
			if (Current != userPanel || row == null)
				return;
			using (ResetPasswordDialog dlg = new ResetPasswordDialog((int)row["id"])) {
				dlg.ShowDialog();
			}
		}

		// The panels save each change at once, so nothing is ever pending.
		public bool IsDirty {
			get { return false; }
		}

		public bool SaveRecord() { return true; }

		public void NewRecord() { Current.NewRecord(); }

		public bool DeleteRecord() { return Current.DeleteRecord(); }

		public void EditRecord() { Current.EditRecord(); }

		public void DuplicateRecord() { }
	}
}
