/*
 * Edits one row of model "user" through data binding. The constructor lays the four fields out in
 * a column and loads the row with Find(id). For id 0 it appends a new unlocked row so the bindings
 * have a row to show. Each control writes back to the table on every property change. The OK
 * handler commits the pending edit, saves through the recordset and closes with OK. Validation
 * failures are listed, numbered, in a warning box; any other failure goes to the status bar. In
 * both cases the dialog stays open.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.Authorization
{
	/// <summary>
	/// Edits one user (id 0: a new one, not locked): number, name, note and whether it is locked.
	/// The password is set with the reset or change password commands.
	/// </summary>
	internal class UserDialog : Form
	{
		/// <summary>
		/// One recordset per dialog. Its DataSet holds the user table that all four bindings and
		/// the save use.
		/// </summary>
		readonly ActiveRecordset activeRecord = new ActiveRecordset("user");
		readonly TextBox textBoxNumber = new TextBox { Name = "textBoxNumber" };
		readonly TextBox textBoxName = new TextBox { Name = "textBoxName" };
		readonly TextBox textBoxNote = new TextBox { Name = "textBoxNote", Multiline = true, Height = 90 };
		readonly CheckBox checkBoxLocked = new CheckBox { Name = "checkBoxLocked", Text = "禁用该用户", AutoSize = true };

		public UserDialog() : this(0) { }

		public UserDialog(int id)
		{
			Text = "用户";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(360, 240);
			string[] labels = { "代码", "名称", "说明", "" };
			Control[] fields = { textBoxNumber, textBoxName, textBoxNote, checkBoxLocked };
			// Each row starts 9 pixels below the previous field's bottom. Example: the 90-pixel
			// note box at y advances the next row to y+99, so the checkbox lands under it.
			for (int i = 0, y = 15; i < fields.Length; y += fields[i].Height + 9, i++) {
				Controls.Add(new Label { Text = labels[i], Location = new Point(15, y + 3), AutoSize = true });
				fields[i].Location = new Point(85, y);
				// Widths are raised to at least 255; a wider control keeps its own width.
				fields[i].Width = Math.Max(fields[i].Width, 255);
				Controls.Add(fields[i]);
			}
			// A new user gets Create and Close captions instead of OK and Cancel.
			Button buttonOk = new Button { Name = "buttonOk", Text = StringParser.Parse(id == 0 ? "${res:Global.CreateButtonText}" : "${res:Global.OKButtonText}"), Location = new Point(184, 205) };
			Button buttonCancel = new Button { Name = "buttonCancel", Text = StringParser.Parse(id == 0 ? "${res:Global.CloseButtonText}" : "${res:Global.CancelButtonText}"), Location = new Point(265, 205), DialogResult = DialogResult.Cancel };
			buttonOk.Click += buttonOk_Click;
			Controls.Add(buttonOk);
			Controls.Add(buttonCancel);
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;

			DataTable table = activeRecord.Find(id).Tables["user"];
			if (id == 0) {
				// New gives a head row whose integer id is a negative temporary value. It is added
				// to the same table the bindings are attached to below.
				DataRow dr = activeRecord.New();
				// Locked is set explicitly so the checkbox binding starts from false.
				dr["locked"] = false;
				activeRecord.Add(dr);
			}
			textBoxNumber.DataBindings.Add("Text", table, "number", true, DataSourceUpdateMode.OnPropertyChanged);
			textBoxName.DataBindings.Add("Text", table, "name", true, DataSourceUpdateMode.OnPropertyChanged);
			textBoxNote.DataBindings.Add("Text", table, "note", true, DataSourceUpdateMode.OnPropertyChanged);
			checkBoxLocked.DataBindings.Add("Checked", table, "locked", true, DataSourceUpdateMode.OnPropertyChanged);
		}

		void buttonOk_Click(object sender, EventArgs e)
		{
			try {
				using (new WaitCursor()) {
					// Commits the binding's in-progress edit to the row, so its new values are in
					// place before Verify and Save read the DataSet.
					BindingContext[activeRecord.DataSet.Tables["user"]].EndCurrentEdit();
					DataSet ds = activeRecord.Save();
					// Save reports server errors in the returned DataSet's ExtendedProperties
					// instead of throwing. The error is rethrown here so the general handler shows
					// it in the status bar.
					if (ds.ExtendedProperties.Contains("error"))
						throw new Exception((string)ds.ExtendedProperties["error"]);
				}
				DialogResult = DialogResult.OK;
				StatusBarService.SetMessage("${res:MainWindow.StatusBar.SaveSuccessMessage}", MessageType.Information);
			}
			catch (ValidationException ex) {
				StringBuilder sb = new StringBuilder();
				int index = 0;
				foreach (string err in ex.ValidationErrorMessages)
					sb.AppendFormat("{0}{1}.{2}", sb.Length == 0 ? "" : "\r\n", ++index, err);
				InformationService.Show(sb.ToString(), MessageType.Warning);
			}
			catch (Exception ex) {
				StatusBarService.SetMessage(ex.Message, MessageType.Error);
			}
		}
	}
}
