/*
 * A compose-message dialog whose recipient box autocompletes from every user, loaded once when the
 * dialog is built. Each text change matches the part after the last separator against that list
 * and either shows or resets the popup. Send passes the trimmed recipient text, the subject and
 * the body to the message service, then closes with OK.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Framework;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Framework.Kernel;

namespace IxmeTor.Message
{
	/// <summary>
	/// 写站内消息。收件人可有多个，以“;”分隔；输入时列出地址含所输文字的用户，
	/// 上下键选择、回车或单击填入。
	/// </summary>
	public class MessageDialog : Form
	{
		/// <summary>
		/// Either character ends a recipient when finding the one being typed, though Choose always
		/// appends "; ".
		/// </summary>
		static readonly char[] separators = { ';', ',' };
		readonly TextBox textTo = new TextBox { Location = new Point(70, 12), Width = 430 };
		readonly TextBox textSubject = new TextBox { Location = new Point(70, 42), Width = 430 };
		readonly TextBox textContent = new TextBox { Location = new Point(10, 72), Size = new Size(490, 270), Multiline = true, ScrollBars = ScrollBars.Vertical };
		// Borderless, as the list sizes itself to its entries' height only.
		readonly PopupListControl popup = new PopupListControl { Location = new Point(70, 33), Width = 430, Visible = false, BorderStyle = BorderStyle.None };
		readonly List<Item> items = new List<Item>();

		/// <summary>当前用户的地址：发件人，也是其收到的消息的 owner。</summary>
		internal static string Address
		{
			get { return StringParser.Parse("${UserNumber}") + "@user.com"; }
		}

		public MessageDialog()
		{
			Text = "发送消息";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			ClientSize = new Size(510, 385);
			foreach (DataRow row in new ActiveRecordset("user").Find().Tables[0].Rows)
				items.Add(new Item((int)row["id"], row["number"].ToString(), row["name"].ToString(), ItemType.User));
			Button send = new Button { Text = "发送", Location = new Point(340, 352) };
			Button cancel = new Button { Text = StringParser.Parse("${res:Global.CancelButtonText}"), Location = new Point(425, 352), DialogResult = DialogResult.Cancel };
			send.Click += delegate { Send(); };
			textTo.TextChanged += delegate { ShowMatches(); };
			textTo.KeyDown += OnToKeyDown;
			popup.MouseClick += delegate { Choose(); };
			// The list is first in the z-order, so it lies over the fields below the recipients.
			Controls.AddRange(new Control[] { popup, new Label { Text = "收件人:", Location = new Point(10, 15), AutoSize = true }, textTo,
				new Label { Text = "主题:", Location = new Point(10, 45), AutoSize = true }, textSubject, textContent, send, cancel });
			CancelButton = cancel;
		}

		/// <summary>The recipient being typed: the text after the last separator.</summary>
		string Keyword
		{
			// With no separator LastIndexOfAny returns -1 and the whole text is used, so "a@x; bo"
			// and "bo" both yield "bo".
			get { return textTo.Text.Substring(textTo.Text.LastIndexOfAny(separators) + 1).Trim(); }
		}

		void ShowMatches()
		{
			string keyword = Keyword;
			// An empty keyword matches nothing, so the popup hides right after a separator is
			// typed.
			List<Item> matches = items.FindAll(item => keyword.Length > 0 && item.Contains(keyword));
			if (matches.Count == 0)
			{
				popup.Reset();
				return;
			}
			popup.DataSource = matches;
			popup.Visible = true;
		}

		void OnToKeyDown(object sender, KeyEventArgs e)
		{
			if (!popup.Visible)
				return;
			if (e.KeyCode == Keys.Down)
				popup.SelectNextItem();
			else if (e.KeyCode == Keys.Up)
				popup.SelectPreItem();
			else if (e.KeyCode == Keys.Enter)
				Choose();
			else
				return;
			// Only the three handled keys are swallowed; SuppressKeyPress keeps Enter from also
			// reaching the text box.
			e.Handled = e.SuppressKeyPress = true;
		}

		/// <summary>Puts the chosen address in place of the recipient being typed.</summary>
		void Choose()
		{
			Item item = popup.SelectedItem as Item;
			if (item == null)
				return;
			// Everything up to the last separator is kept: for "a@x; bo" that is "a@x;", giving
			// "a@x; " + address + "; ". Setting Text reruns ShowMatches with an empty keyword, so
			// the popup resets.
			string before = textTo.Text.Substring(0, textTo.Text.LastIndexOfAny(separators) + 1);
			textTo.Text = before + (before.Length > 0 ? " " : "") + item.Address + "; ";
			textTo.SelectionStart = textTo.Text.Length;
			textTo.Focus();
		}

		void Send()
		{
			// Only emptiness is checked; the trimmed text is sent with its separators.
			if (textTo.Text.Trim().Length == 0)
			{
				MessageService.ShowWarning("请输入收件人。");
				return;
			}
			ServiceRepository.Instance.GetService<IMessageService>().Send(
				new Framework.Service.Message(Address, textTo.Text.Trim(), "", textSubject.Text, textContent.Text, "MS"));
			DialogResult = DialogResult.OK;
		}
	}
}
