using System.ComponentModel;
using DevExpress.XtraTreeList.Nodes;
namespace IxmeTor.Authorization
{
    partial class PermissionControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PermissionControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.treeList = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnNote = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumnCheck = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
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
            this.treeList.Size = new System.Drawing.Size(436, 422);
            this.treeList.StateImageList = this.imageList;
            this.treeList.TabIndex = 2;
            this.treeList.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.treeList_GetStateImage);
            this.treeList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeList_KeyDown);
            this.treeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseDown);
            // 
            // treeListColumnId
            // 
            this.treeListColumnId.Caption = "id";
            this.treeListColumnId.FieldName = "id";
            this.treeListColumnId.Name = "treeListColumnId";
            this.treeListColumnId.Width = 92;
            // 
            // treeListColumnParentId
            // 
            this.treeListColumnParentId.Caption = "parent_id";
            this.treeListColumnParentId.FieldName = "parent_id";
            this.treeListColumnParentId.Name = "treeListColumnParentId";
            this.treeListColumnParentId.Width = 92;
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
            // PermissionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.treeList);
            this.Name = "PermissionControl";
            this.Size = new System.Drawing.Size(436, 422);
            ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imageList;
        private DevExpress.XtraTreeList.TreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnParentId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnNote;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnCheck;
    }
}
