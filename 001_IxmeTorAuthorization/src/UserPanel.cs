/*
 * Lists users from the user table in a details ListView. Each row becomes one item, and the item's
 * Tag holds the DataRow. Items are grouped into enabled and locked users. RefreshData rebuilds the
 * list from a fresh ActiveRecordset, and DeleteRecord saves deletions through that same recordset.
 * New and edit open a UserDialog and then reload the list. A double-click runs EditCommand, which
 * acts on the active view's IModifable control.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.ActiveRecord;
using Framework.Kernel;

namespace IxmeTor.Authorization
{
	internal class UserPanel : AuthorPanelBase
	{
		/// <summary>
		/// Holds the recordset from the latest RefreshData; every refresh replaces it, and
		/// DeleteRecord saves through it.
		/// </summary>
		ActiveRecordset activeRecord;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnHeaderNumber;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderNote;
	
		public UserPanel()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();
			if (!this.DesignMode) {
				Initialize();
			}
		}
		
		private void Initialize()
		{
			ContextMenuStrip cms = MenuService.CreateContextMenu(this, "/Framework/Authorization/ContextMenu");
			listView.ContextMenuStrip = cms;
		}
		
		
		/// <summary>
		/// Reads or replaces the Tag of the first selected item; with MultiSelect off there is at
		/// most one, and setting the value with nothing selected has no effect.
		/// </summary>
		public override DataRow SelectedRow {
			get {
				IList items = this.listView.SelectedItems;
				if (items.Count > 0) {
					ListViewItem lvi =(ListViewItem)(items[0]);
					return lvi.Tag as DataRow;
				}
				
				return null;
			}
			set {
				IList items = this.listView.SelectedItems;
				if (items.Count > 0) {
					ListViewItem lvi =(ListViewItem)(items[0]);
					lvi.Tag = value;
				}
			}
		}
		
		public override void RefreshData()
		{
			using (new WaitCursor()) {
				activeRecord = new ActiveRecordset("user");
				// The filter [id]<>0 drops the user with id 0, so ids 0, 1 and 2 give two items.
				DataTable dt = activeRecord.Find("[id]<>0").Tables[0];
				
				listView.BeginUpdate();
				listView.Items.Clear();
				
				foreach (DataRow row in dt.Rows) {
					ListViewItem lvi = new ListViewItem(new string[] {row["number"].ToString(), row["name"].ToString(), row["note"].ToString()});
					lvi.Tag = row;
					
					// One key serves as both the group name and the icon resource; a row with
					// locked true goes to the group named Icon.16x16.User.Lock. The cast requires
					// locked to be a non-null boolean.
					string groupName = ((bool)row["locked"]) ? "Icon.16x16.User.Lock" : "Icon.16x16.User";
					lvi.Group = this.listView.Groups[groupName];
					
					System.Drawing.Image img = ResourceService.GetBitmap(groupName);
					if (img != null) {
						lvi.ImageIndex = base.GetImageIndexFromImageList(img);
					}

					listView.Items.Add(lvi);
				}
				
				listView.EndUpdate();
				listView.Focus();
			}
		}
		
		
		public override bool DeleteRecord()
		{
			if (this.SelectedRow == null)
				return false;
			// Marks the row deleted, saves the recordset, raises the dirty notification, and
			// reloads the list before returning the base result.
			this.SelectedRow.Delete();
			this.activeRecord.Save();
			
			OnDirtyChanged(this, EventArgs.Empty);
			
			this.RefreshData();
			
			return base.DeleteRecord();
		}
		
		public override void NewRecord()
		{
			// The dialog's result is ignored, so the list reloads even after a cancel.
			UserDialog dlg = new UserDialog();
			dlg.ShowDialog();
			this.RefreshData();
		}				
		public override void EditRecord() 
		{
			if (this.SelectedRow == null)
				return;
			
			// Casts the id column directly to int and opens the dialog on that user.
			UserDialog dlg = new UserDialog((int)this.SelectedRow["id"]);
			dlg.ShowDialog();
			this.RefreshData();
		}
		
		void listView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ICommand cmd = new EditCommand();
			cmd.Run();
		}

		#region Dispose()
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The group Name values must equal the icon keys that RefreshData uses to look up groups,
		/// or items will get no group.
		/// </summary>
		private void InitializeComponent() {
			ListViewGroup listViewGroup1 = new ListViewGroup("启用用户", HorizontalAlignment.Left);
			ListViewGroup listViewGroup2 = new ListViewGroup("已禁用用户", HorizontalAlignment.Left);
			this.listView = new System.Windows.Forms.ListView();
			this.columnHeaderNumber = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderNote = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listView
			// 
			this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
							this.columnHeaderNumber,
							this.columnHeaderName,
			this.columnHeaderNote});
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.GridLines = true;
			listViewGroup1.Header = "启用用户";
			listViewGroup1.Name = "Icon.16x16.User";
			listViewGroup2.Header = "已禁用用户";
			listViewGroup2.Name = "Icon.16x16.User.Lock";
			this.listView.Groups.AddRange(new ListViewGroup[] {
							listViewGroup1,
			listViewGroup2});
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(0, 0);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(549, 471);
			this.listView.SmallImageList = this.imageList;
			this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listView.TabIndex = 1;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseDoubleClick);
			// 
			// columnHeaderNumber
			// 
			this.columnHeaderNumber.Text = "代码";
			this.columnHeaderNumber.Width = 120;
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "名称";
			this.columnHeaderName.Width = 180;
			// 
			// columnHeaderNote
			// 
			this.columnHeaderNote.Text = "说明";
			this.columnHeaderNote.Width = 240;
			// 
			// UserPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listView);
			this.Name = "UserPanel";
			this.Size = new System.Drawing.Size(549, 471);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
