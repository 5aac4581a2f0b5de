/*
 * Lists roles from the role table in a details ListView. Each row becomes one item, and the item's
 * Tag holds the DataRow. Add, edit and delete act on that selection. RefreshData rebuilds the list
 * from a fresh ActiveRecordset, and DeleteRecord saves through that same recordset, so the rows
 * being deleted always come from the latest refresh. A double-click runs EditCommand, which acts
 * on whatever IModifable control the active view holds.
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
	internal class RolePanel : AuthorPanelBase
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView listView;
		private System.Windows.Forms.ColumnHeader columnHeaderNumber;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderNote;
		
		/// <summary>
		/// Holds the recordset from the latest RefreshData; every refresh replaces it, and
		/// DeleteRecord saves through it.
		/// </summary>
		ActiveRecordset activeRecord;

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

		private void InitializeComponent() {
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
			// RolePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listView);
			this.Name = "RolePanel";
			this.Size = new System.Drawing.Size(549, 471);
			this.ResumeLayout(false);

		}
		#endregion
		
		public RolePanel()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();
			if (!this.DesignMode) {
				Initialize();
			}
		}
		
		private void Initialize()
		{
			ContextMenuStrip cms = MenuService.CreateContextMenu(this, "/Framework/Authorization/RoleContextMenu");
			listView.ContextMenuStrip = cms;
		}
		
		/// <summary>
		/// Reads or replaces the Tag of the first selected item; MultiSelect is off, so at most one
		/// item is selected, and setting the value with nothing selected has no effect.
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
				activeRecord = new ActiveRecordset("role");
				// The filter [id]<>0 drops the role with id 0; for example, ids 0, 1 and 2 produce
				// two items.
				DataTable dt = activeRecord.Find("[id]<>0").Tables[0];
				
				// Repainting is suspended while the list is cleared and refilled, and EndUpdate
				// below restores it.
				listView.BeginUpdate();
				listView.Items.Clear();
				
				foreach (DataRow row in dt.Rows) {
					ListViewItem lvi = new ListViewItem(new string[] {row["number"].ToString(), row["name"].ToString(), row["note"].ToString()});
					lvi.Tag = row;

					// Every role uses the same icon, and its index comes from the base image list
					// when the resource exists.
					string iconName = "Icon.16x16.Group";
					System.Drawing.Image img = ResourceService.GetBitmap(iconName);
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
			// Marks the selected row deleted, then saves the recordset it came from.
			this.SelectedRow.Delete();
			this.activeRecord.Save();
			
			// Raises the dirty notification and reloads the list before returning the base result.
			OnDirtyChanged(this, EventArgs.Empty);
			
			this.RefreshData();
			
			return base.DeleteRecord();
		}
		
		public override void NewRecord()
		{
			// The dialog's result is ignored, so the list reloads whether the user saved or
			// cancelled.
			RoleDialog dlg = new RoleDialog();
			dlg.ShowDialog();
			this.RefreshData();
		}				
		public override void EditRecord() 
		{
			if (this.SelectedRow == null)
				return;
			
			// Casts the id column directly to int and opens the dialog on the role with that id.
			RoleDialog dlg = new RoleDialog((int)this.SelectedRow["id"]);
			dlg.ShowDialog();
			this.RefreshData();
		}
		
		void listView_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Goes through EditCommand rather than calling EditRecord directly, so the edit
			// targets the active view's IModifable control.
			ICommand cmd = new EditCommand();
			cmd.Run();
		}		
	}
}
