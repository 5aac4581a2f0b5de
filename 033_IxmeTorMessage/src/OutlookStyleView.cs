/*
 * A message folder view: a grid bound to the service's query for the current user's chosen folder,
 * with a preview of the current row below it. Setting Type switches folders and reloads. A
 * selection change only refreshes the preview, while a click or key release marks the current
 * received message read. Toolbar actions end in a fresh query.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Framework;
using Framework.Base.Gui;
using Framework.ClientComponents;

namespace IxmeTor.Message
{
	/// <summary>
	/// 消息视图：上方列出当前用户一个文件夹（已收到、已发送、已删除）的消息，下方显示所选的一条。
	/// 列表中收到的消息 id 为正（messageEntry），发出的为负（message）。
	/// </summary>
	public class OutlookStyleView : AbstractViewContent
	{
		// In the order of MessageCategory: Inbox, Deleted, Sent, Draft (drafts are not kept).
		static readonly string[] filters = { "[id]>0 AND [deleted]=0", "[deleted]=1", "[id]<0 AND [deleted]=0", "1=0" };
		readonly Panel panel = new Panel();
		readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
			AutoGenerateColumns = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false, BackgroundColor = SystemColors.Window };
		readonly TextBox preview = new TextBox { Dock = DockStyle.Bottom, Height = 180, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, BackColor = SystemColors.Window };
		readonly ToolStripButton delete = new ToolStripButton();
		readonly Font bold;
		MessageCategory type;

		public OutlookStyleView(string title, MessageCategory type)
		{
			TitleName = title;
			bold = new Font(grid.Font, FontStyle.Bold);
			string[,] columns = { { "from", "发件人" }, { "to", "收件人" }, { "subject", "主题" }, { "send_on", "时间" } };
			for (int i = 0; i < columns.GetLength(0); i++)
				grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = columns[i, 0], HeaderText = columns[i, 1], Width = i == 2 ? 300 : 160 });
			// Unread rows are drawn bold; the row index check skips header cells, whose index is
			// -1.
			grid.CellFormatting += delegate(object sender, DataGridViewCellFormattingEventArgs e) { if (e.RowIndex >= 0 && Unread(Row(grid.Rows[e.RowIndex]))) e.CellStyle.Font = bold; };
			grid.SelectionChanged += delegate { ShowCurrent(); };
			// Only the user's own moves in the list mark a message read, not the list being (re)filled.
			grid.CellMouseClick += delegate { MarkCurrentRead(); };
			grid.KeyUp += delegate { MarkCurrentRead(); };
			ToolStrip tools = new ToolStrip();
			tools.Items.Add("新消息", null, delegate { if (new MessageDialog().ShowDialog() == DialogResult.OK) RefreshData(); });
			tools.Items.Add(delete);
			// Reads the folder at click time, so the same button deletes in normal folders and
			// restores in the deleted one.
			delete.Click += delegate { Change(this.type == MessageCategory.Deleted ? MessageStatusType.MarkAsUnDeleted : MessageStatusType.MarkAsDeleted); };
			tools.Items.Add("标记为未读", null, delegate { Change(MessageStatusType.MarkAsUnReaded); });
			tools.Items.Add("刷新", null, delegate { RefreshData(); });
			panel.Controls.AddRange(new Control[] { grid, new Splitter { Dock = DockStyle.Bottom }, preview, tools });
			// Set last, as the setter queries the service and fills the grid, which needs the
			// columns and controls built above.
			Type = type;
		}

		public override Control Control
		{
			get { return panel; }
		}

		/// <summary>换到另一个文件夹并重新读取。</summary>
		public MessageCategory Type
		{
			set
			{
				type = value;
				delete.Text = type == MessageCategory.Deleted ? "恢复" : "删除";
				RefreshData();
			}
		}

		static IMessageService Service
		{
			get { return ServiceRepository.Instance.GetService<IMessageService>(); }
		}

		static DataRow Row(DataGridViewRow row)
		{
			return row == null ? null : ((DataRowView)row.DataBoundItem).Row;
		}

		static bool Unread(DataRow row)
		{
			// Sent messages, whose ids are negative, never count as unread, whatever their readed
			// flag.
			return Convert.ToInt32(row["id"]) > 0 && !Convert.ToBoolean(row["readed"]);
		}

		void RefreshData()
		{
			// Quotes in the address are doubled for the filter literal, and the folder's condition
			// is picked by the enum's numeric value.
			grid.DataSource = Service.Query(string.Format("[owner]='{0}' AND {1}", MessageDialog.Address.Replace("'", "''"), filters[(int)type]));
			ShowCurrent();
		}

		void ShowCurrent()
		{
			DataRow row = Row(grid.CurrentRow);
			preview.Text = row == null ? "" : string.Format("发件人: {0}\r\n收件人: {1}\r\n主题: {2}\r\n时间: {3}\r\n\r\n{4}",
				row["from"], row["to"], row["subject"], row["send_on"], row["content"]);
		}

		void MarkCurrentRead()
		{
			DataRow row = Row(grid.CurrentRow);
			if (row == null || !Unread(row))
				return;
			Service.ChangeStatus(MessageDialog.Address, Convert.ToInt32(row["id"]), MessageStatusType.MarkAsReaded);
			// The bound row is updated in place instead of re-querying, so the selection stays put
			// and the next repaint drops the bold font.
			row["readed"] = true;
			grid.Invalidate();
		}

		/// <summary>
		/// Changes the selected messages; received and sent ones go separately, as the service takes the
		/// table from the sign of the first id.
		/// </summary>
		void Change(MessageStatusType status)
		{
			int[] ids = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(Row(r)["id"])).ToArray();
			// Each call gets only positive or only negative ids; either list may be empty.
			Service.ChangeStatus(MessageDialog.Address, ids.Where(id => id > 0).ToArray(), status);
			Service.ChangeStatus(MessageDialog.Address, ids.Where(id => id < 0).ToArray(), status);
			// Reloading shows the outcome, e.g. deleted messages leave a normal folder.
			RefreshData();
		}
	}
}
