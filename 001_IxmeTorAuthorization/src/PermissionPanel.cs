/*
 * Shows AuthorizationHelper.DataTable as a read-only tree. Rows nest by their id and parent_id
 * fields, and only the name and note columns are visible. RefreshData binds the table under a wait
 * cursor, expands every node and focuses the tree.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Framework.ActiveRecord;
using Framework.Base.Gui;
using XTreeList = DevExpress.XtraTreeList;

namespace IxmeTor.Authorization
{
	internal class PermissionPanel : AuthorPanelBase
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraTreeList.TreeList treeList;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnParentId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnNote;
		private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnCheck;
	
		public PermissionPanel()
		{
			// 该调用是 Windows.Forms 设计器所必需的。
			InitializeComponent();
			// The designer also builds this control, so the runtime setup is skipped while it is
			// in design mode.
			if (!this.DesignMode) {
				Initialize();
			}
		}
		
		static void Initialize()
		{
		}
		
		public override void RefreshData()
		{
			using (new WaitCursor()) {
				treeList.DataSource = AuthorizationHelper.DataTable;
				// Expands the tree after binding so that the whole hierarchy is visible at once.
				treeList.ExpandAll();
				treeList.Focus();
			}
		}
		
		
		/// <summary>
		/// Disposes the designer's component container before the base control cleans up.
		/// </summary>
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
			this.components = new System.ComponentModel.Container();
			this.treeList = new DevExpress.XtraTreeList.TreeList();
			this.treeListColumnId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumnParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumnNote = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.treeListColumnCheck = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
			this.SuspendLayout();
			// 
			// treeList
			// 
			this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.treeListColumnId,
			this.treeListColumnParentId,
			this.treeListColumnName,
			this.treeListColumnNote,
			this.treeListColumnCheck});
			this.treeList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeList.KeyFieldName = "id";
			this.treeList.Location = new System.Drawing.Point(0, 0);
			this.treeList.Name = "treeList";
			this.treeList.OptionsBehavior.Editable = false;
			this.treeList.OptionsMenu.EnableColumnMenu = false;
			this.treeList.OptionsMenu.EnableFooterMenu = false;
			this.treeList.OptionsView.ShowHorzLines = false;
			this.treeList.OptionsView.ShowIndicator = false;
			this.treeList.OptionsView.ShowVertLines = false;
			this.treeList.ParentFieldName = "parent_id";
			this.treeList.Size = new System.Drawing.Size(549, 471);
			this.treeList.TabIndex = 0;
			// 
			// treeListColumnId
			// 
			this.treeListColumnId.Caption = "id";
			this.treeListColumnId.FieldName = "id";
			this.treeListColumnId.Name = "treeListColumnId";
			// 
			// treeListColumnParentId
			// 
			this.treeListColumnParentId.Caption = "parent_id";
			this.treeListColumnParentId.FieldName = "parent_id";
			this.treeListColumnParentId.Name = "treeListColumnParentId";
			// 
			// treeListColumnName
			// 
			this.treeListColumnName.Caption = "名称";
			this.treeListColumnName.FieldName = "name";
			this.treeListColumnName.Name = "treeListColumnName";
			this.treeListColumnName.VisibleIndex = 0;
			this.treeListColumnName.Width = 250;
			// 
			// treeListColumnNote
			// 
			this.treeListColumnNote.Caption = "说明";
			this.treeListColumnNote.FieldName = "note";
			this.treeListColumnNote.Name = "treeListColumnNote";
			this.treeListColumnNote.VisibleIndex = 1;
			this.treeListColumnNote.Width = 300;
			// 
			// treeListColumnCheck
			// 
			this.treeListColumnCheck.Caption = "check";
			this.treeListColumnCheck.FieldName = "check";
			this.treeListColumnCheck.Name = "treeListColumnCheck";
			// 
			// PermissionPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.treeList);
			this.Name = "PermissionPanel";
			this.Size = new System.Drawing.Size(549, 471);
			((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
