namespace Framework.Rails.Gui
{
    partial class BaseDataCatalog
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseDataCatalog));
            this.treeView = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainerRight = new System.Windows.Forms.SplitContainer();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSetting = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonBarcode = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSplitButtonPreview = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolStripPreviewDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonPrint = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolStripPrintDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonExit = new System.Windows.Forms.ToolStripButton();
            this.itemCatalogList1 = new Framework.Rails.Gui.ItemCatalogList();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.CatalogContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.NewCatalog = new System.Windows.Forms.ToolStripMenuItem();
            this.ModifyCatalog = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteCatalog = new System.Windows.Forms.ToolStripMenuItem();
            this.BtnBatchModify = new System.Windows.Forms.ToolStripButton();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.splitContainerRight.Panel1.SuspendLayout();
            this.splitContainerRight.Panel2.SuspendLayout();
            this.splitContainerRight.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.CatalogContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList;
            this.treeView.Location = new System.Drawing.Point( 0, 0 );
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.Size = new System.Drawing.Size( 130, 423 );
            this.treeView.TabIndex = 0;
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler( this.NodeItemClick );
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size( 16, 16 );
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add( this.treeView );
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.splitContainer.Panel2.Controls.Add( this.splitContainerRight );
            this.splitContainer.Size = new System.Drawing.Size( 674, 423 );
            this.splitContainer.SplitterDistance = 130;
            this.splitContainer.TabIndex = 1;
            // 
            // splitContainerRight
            // 
            this.splitContainerRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerRight.IsSplitterFixed = true;
            this.splitContainerRight.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainerRight.Name = "splitContainerRight";
            this.splitContainerRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerRight.Panel1
            // 
            this.splitContainerRight.Panel1.Controls.Add( this.toolStrip );
            // 
            // splitContainerRight.Panel2
            // 
            this.splitContainerRight.Panel2.Controls.Add( this.itemCatalogList1 );
            this.splitContainerRight.Panel2.Controls.Add( this.label1 );
            this.splitContainerRight.Panel2.Controls.Add( this.linkLabel );
            this.splitContainerRight.Size = new System.Drawing.Size( 540, 423 );
            this.splitContainerRight.SplitterDistance = 25;
            this.splitContainerRight.SplitterWidth = 1;
            this.splitContainerRight.TabIndex = 0;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonEdit,
            this.toolStripButtonDuplicate,
            this.toolStripButtonDelete,
            this.BtnBatchModify,
            this.toolStripButtonExport,
            this.toolStripButtonFilter,
            this.toolStripButtonSetting,
            this.toolStripButtonBarcode,
            this.toolStripSeparator1,
            this.toolStripSplitButtonPreview,
            this.toolStripSplitButtonPrint,
            this.toolStripSeparator2,
            this.toolStripButtonExit} );
            this.toolStrip.Location = new System.Drawing.Point( 0, 0 );
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size( 540, 35 );
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonNew.Image" )));
            this.toolStripButtonNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Size = new System.Drawing.Size( 33, 32 );
            this.toolStripButtonNew.Text = "新增";
            this.toolStripButtonNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonNew.Click += new System.EventHandler( this.toolStripButtonNew_Click );
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonEdit.Image" )));
            this.toolStripButtonEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Size = new System.Drawing.Size( 33, 32 );
            this.toolStripButtonEdit.Text = "编辑";
            this.toolStripButtonEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonEdit.Click += new System.EventHandler( this.toolStripButtonEdit_Click );
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonDuplicate.Image" )));
            this.toolStripButtonDuplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Size = new System.Drawing.Size( 57, 32 );
            this.toolStripButtonDuplicate.Text = "创建副本";
            this.toolStripButtonDuplicate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonDuplicate.Visible = false;
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonDelete.Image" )));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size( 33, 32 );
            this.toolStripButtonDelete.Text = "删除";
            this.toolStripButtonDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonDelete.ToolTipText = "Delete";
            this.toolStripButtonDelete.Click += new System.EventHandler( this.toolStripButtonDelete_Click );
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonExport.Image" )));
            this.toolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            this.toolStripButtonExport.Size = new System.Drawing.Size( 33, 32 );
            this.toolStripButtonExport.Text = "引出";
            this.toolStripButtonExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonExport.Click += new System.EventHandler( this.toolStripButtonExport_Click );
            // 
            // toolStripButtonFilter
            // 
            this.toolStripButtonFilter.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonFilter.Image" )));
            this.toolStripButtonFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFilter.Name = "toolStripButtonFilter";
            this.toolStripButtonFilter.Size = new System.Drawing.Size( 33, 32 );
            this.toolStripButtonFilter.Text = "过滤";
            this.toolStripButtonFilter.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonFilter.Click += new System.EventHandler( this.toolStripButtonFilter_Click );
            // 
            // toolStripButtonSetting
            // 
            this.toolStripButtonSetting.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonSetting.Image" )));
            this.toolStripButtonSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSetting.Name = "toolStripButtonSetting";
            this.toolStripButtonSetting.Size = new System.Drawing.Size( 33, 32 );
            this.toolStripButtonSetting.Text = "设置";
            this.toolStripButtonSetting.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonSetting.Click += new System.EventHandler( this.toolStripButtonSetting_Click );
            // 
            // toolStripButtonBarcode
            // 
            this.toolStripButtonBarcode.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonBarcode.Image" )));
            this.toolStripButtonBarcode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonBarcode.Name = "toolStripButtonBarcode";
            this.toolStripButtonBarcode.Size = new System.Drawing.Size( 33, 32 );
            this.toolStripButtonBarcode.Text = "条形码";
            this.toolStripButtonBarcode.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonBarcode.Click += new System.EventHandler( this.toolStripButtonBarcode_Click );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 6, 35 );
            // 
            // toolStripSplitButtonPreview
            // 
            this.toolStripSplitButtonPreview.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripPreviewDialog} );
            this.toolStripSplitButtonPreview.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripSplitButtonPreview.Image" )));
            this.toolStripSplitButtonPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonPreview.Name = "toolStripSplitButtonPreview";
            this.toolStripSplitButtonPreview.Size = new System.Drawing.Size( 45, 32 );
            this.toolStripSplitButtonPreview.Text = "预览";
            this.toolStripSplitButtonPreview.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripSplitButtonPreview.Click += new System.EventHandler( this.toolStripButtonPreview_Click );
            // 
            // ToolStripPreviewDialog
            // 
            this.ToolStripPreviewDialog.Name = "ToolStripPreviewDialog";
            this.ToolStripPreviewDialog.Size = new System.Drawing.Size( 136, 22 );
            this.ToolStripPreviewDialog.Text = "选择格式...";
            this.ToolStripPreviewDialog.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolStripPreviewDialog.Click += new System.EventHandler( this.ToolStripPreviewDialog_Click );
            // 
            // toolStripSplitButtonPrint
            // 
            this.toolStripSplitButtonPrint.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripPrintDialog} );
            this.toolStripSplitButtonPrint.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripSplitButtonPrint.Image" )));
            this.toolStripSplitButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonPrint.Name = "toolStripSplitButtonPrint";
            this.toolStripSplitButtonPrint.Size = new System.Drawing.Size( 45, 32 );
            this.toolStripSplitButtonPrint.Text = "打印";
            this.toolStripSplitButtonPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripSplitButtonPrint.Click += new System.EventHandler( this.toolStripButtonPrint_Click );
            // 
            // ToolStripPrintDialog
            // 
            this.ToolStripPrintDialog.Name = "ToolStripPrintDialog";
            this.ToolStripPrintDialog.Size = new System.Drawing.Size( 136, 22 );
            this.ToolStripPrintDialog.Text = "选择格式...";
            this.ToolStripPrintDialog.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ToolStripPrintDialog.Click += new System.EventHandler( this.ToolStripPrintDialog_Click );
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size( 6, 35 );
            // 
            // toolStripButtonExit
            // 
            this.toolStripButtonExit.Image = ((System.Drawing.Image)(resources.GetObject( "toolStripButtonExit.Image" )));
            this.toolStripButtonExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExit.Name = "toolStripButtonExit";
            this.toolStripButtonExit.Size = new System.Drawing.Size( 33, 32 );
            this.toolStripButtonExit.Text = "退出";
            this.toolStripButtonExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonExit.Click += new System.EventHandler( this.toolStripButtonExit_Click );
            // 
            // itemCatalogList1
            // 
            this.itemCatalogList1.BackColor = System.Drawing.Color.White;
            this.itemCatalogList1.DataSet = null;
            this.itemCatalogList1.DataSource = null;
            this.itemCatalogList1.DataTable = null;
            this.itemCatalogList1.Font = new System.Drawing.Font( "宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World );
            this.itemCatalogList1.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
            this.itemCatalogList1.Item = null;
            this.itemCatalogList1.Location = new System.Drawing.Point( 18, 12 );
            this.itemCatalogList1.Name = "itemCatalogList1";
            this.itemCatalogList1.Parameter = null;
            this.itemCatalogList1.ReadOnly = false;
            this.itemCatalogList1.Size = new System.Drawing.Size( 21, 20 );
            this.itemCatalogList1.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 295, 189 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 83, 12 );
            this.label1.TabIndex = 4;
            this.label1.Text = "IxmeTor Inc.";
            this.label1.Visible = false;
            // 
            // linkLabel
            // 
            this.linkLabel.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.linkLabel.AutoSize = true;
            this.linkLabel.Location = new System.Drawing.Point( 254, 189 );
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size( 29, 12 );
            this.linkLabel.TabIndex = 3;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "帮助";
            this.linkLabel.Visible = false;
            // 
            // CatalogContextMenu
            // 
            this.CatalogContextMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.NewCatalog,
            this.ModifyCatalog,
            this.DeleteCatalog} );
            this.CatalogContextMenu.Name = "CatalogContextMenu";
            this.CatalogContextMenu.Size = new System.Drawing.Size( 179, 70 );
            // 
            // NewCatalog
            // 
            this.NewCatalog.Image = global::Framework.Rails.Properties.Resources.add;
            this.NewCatalog.Name = "NewCatalog";
            this.NewCatalog.Size = new System.Drawing.Size( 178, 22 );
            this.NewCatalog.Text = "新建子类别(&N)...";
            this.NewCatalog.Click += new System.EventHandler( this.NewCatalog_Click );
            // 
            // ModifyCatalog
            // 
            this.ModifyCatalog.Image = global::Framework.Rails.Properties.Resources.edit_page;
            this.ModifyCatalog.Name = "ModifyCatalog";
            this.ModifyCatalog.Size = new System.Drawing.Size( 178, 22 );
            this.ModifyCatalog.Text = "修改当前类别(&E)...";
            this.ModifyCatalog.Click += new System.EventHandler( this.ModifyCatalog_Click );
            // 
            // DeleteCatalog
            // 
            this.DeleteCatalog.Image = global::Framework.Rails.Properties.Resources.cross;
            this.DeleteCatalog.Name = "DeleteCatalog";
            this.DeleteCatalog.Size = new System.Drawing.Size( 178, 22 );
            this.DeleteCatalog.Text = "删除当前类别(&D)";
            this.DeleteCatalog.Click += new System.EventHandler( this.DeleteCatalog_Click );
            // 
            // BtnBatchModify
            // 
            this.BtnBatchModify.Image = ((System.Drawing.Image)(resources.GetObject( "BtnBatchModify.Image" )));
            this.BtnBatchModify.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnBatchModify.Name = "BtnBatchModify";
            this.BtnBatchModify.Size = new System.Drawing.Size( 33, 32 );
            this.BtnBatchModify.Text = "批改";
            this.BtnBatchModify.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnBatchModify.Click += new System.EventHandler( this.BtnBatchModify_Click );
            // 
            // BaseDataCatalog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.splitContainer );
            this.Name = "BaseDataCatalog";
            this.Size = new System.Drawing.Size( 674, 423 );
            this.splitContainer.Panel1.ResumeLayout( false );
            this.splitContainer.Panel2.ResumeLayout( false );
            this.splitContainer.ResumeLayout( false );
            this.splitContainerRight.Panel1.ResumeLayout( false );
            this.splitContainerRight.Panel1.PerformLayout();
            this.splitContainerRight.Panel2.ResumeLayout( false );
            this.splitContainerRight.Panel2.PerformLayout();
            this.splitContainerRight.ResumeLayout( false );
            this.toolStrip.ResumeLayout( false );
            this.toolStrip.PerformLayout();
            this.CatalogContextMenu.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ImageList imageList;
        internal System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.SplitContainer splitContainerRight;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkLabel;
        private ItemCatalogList itemCatalogList1;
        private System.Windows.Forms.ContextMenuStrip CatalogContextMenu;
        private System.Windows.Forms.ToolStripMenuItem NewCatalog;
        private System.Windows.Forms.ToolStripMenuItem ModifyCatalog;
        private System.Windows.Forms.ToolStripMenuItem DeleteCatalog;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        private System.Windows.Forms.ToolStripButton toolStripButtonExit;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonPreview;
        private System.Windows.Forms.ToolStripMenuItem ToolStripPreviewDialog;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonPrint;
        private System.Windows.Forms.ToolStripMenuItem ToolStripPrintDialog;
        private System.Windows.Forms.ToolStripButton toolStripButtonFilter;
        private System.Windows.Forms.ToolStripButton toolStripButtonSetting;
        private System.Windows.Forms.ToolStripButton toolStripButtonBarcode;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton BtnBatchModify;
    }
}
