namespace Framework.Rails.Gui
{
    partial class BomMLevelWhereUseCheck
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Framework.Rails.Gui.BomMLevelWhereUseCheck));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsBtnExport = new System.Windows.Forms.ToolStripButton();
            this.tsBtnFilter = new System.Windows.Forms.ToolStripButton();
            this.tsBtnExit = new System.Windows.Forms.ToolStripButton();
            this.pnlParent = new System.Windows.Forms.Panel();
            this.splitContainerV = new System.Windows.Forms.SplitContainer();
            this.treeViewLeft = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainerH = new System.Windows.Forms.SplitContainer();
            this.c1FlexGridMain = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.c1FlexGridDetail = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolStrip1.SuspendLayout();
            this.pnlParent.SuspendLayout();
            this.splitContainerV.Panel1.SuspendLayout();
            this.splitContainerV.Panel2.SuspendLayout();
            this.splitContainerV.SuspendLayout();
            this.splitContainerH.Panel1.SuspendLayout();
            this.splitContainerH.Panel2.SuspendLayout();
            this.splitContainerH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridDetail)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnExport,
            this.tsBtnFilter,
            this.tsBtnExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(622, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsBtnExport
            // 
            this.tsBtnExport.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnExport.Image")));
            this.tsBtnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnExport.Name = "tsBtnExport";
            this.tsBtnExport.Size = new System.Drawing.Size(49, 22);
            this.tsBtnExport.Text = "引出";
            this.tsBtnExport.Click += new System.EventHandler(this.tsBtnExport_Click);
            // 
            // tsBtnFilter
            // 
            this.tsBtnFilter.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnFilter.Image")));
            this.tsBtnFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnFilter.Name = "tsBtnFilter";
            this.tsBtnFilter.Size = new System.Drawing.Size(49, 22);
            this.tsBtnFilter.Text = "过滤";
            this.tsBtnFilter.Click += new System.EventHandler(this.tsBtnFilter_Click);
            // 
            // tsBtnExit
            // 
            this.tsBtnExit.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnExit.Image")));
            this.tsBtnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnExit.Name = "tsBtnExit";
            this.tsBtnExit.Size = new System.Drawing.Size(49, 22);
            this.tsBtnExit.Text = "退出";
            this.tsBtnExit.Visible = false;
            this.tsBtnExit.Click += new System.EventHandler(this.tsBtnExit_Click);
            // 
            // pnlParent
            // 
            this.pnlParent.Controls.Add(this.splitContainerV);
            this.pnlParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParent.Location = new System.Drawing.Point(0, 25);
            this.pnlParent.Name = "pnlParent";
            this.pnlParent.Size = new System.Drawing.Size(622, 425);
            this.pnlParent.TabIndex = 1;
            // 
            // splitContainerV
            // 
            this.splitContainerV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerV.Location = new System.Drawing.Point(0, 0);
            this.splitContainerV.Name = "splitContainerV";
            // 
            // splitContainerV.Panel1
            // 
            this.splitContainerV.Panel1.Controls.Add(this.treeViewLeft);
            // 
            // splitContainerV.Panel2
            // 
            this.splitContainerV.Panel2.Controls.Add(this.splitContainerH);
            this.splitContainerV.Size = new System.Drawing.Size(622, 425);
            this.splitContainerV.SplitterDistance = 207;
            this.splitContainerV.TabIndex = 0;
            // 
            // treeViewLeft
            // 
            this.treeViewLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewLeft.ImageIndex = 0;
            this.treeViewLeft.ImageList = this.imageList1;
            this.treeViewLeft.Location = new System.Drawing.Point(0, 0);
            this.treeViewLeft.Name = "treeViewLeft";
            this.treeViewLeft.SelectedImageIndex = 0;
            this.treeViewLeft.Size = new System.Drawing.Size(207, 425);
            this.treeViewLeft.TabIndex = 0;
            this.treeViewLeft.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.NodeItemClick);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitContainerH
            // 
            this.splitContainerH.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerH.Location = new System.Drawing.Point(0, 0);
            this.splitContainerH.Name = "splitContainerH";
            this.splitContainerH.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerH.Panel1
            // 
            this.splitContainerH.Panel1.Controls.Add(this.c1FlexGridMain);
            // 
            // splitContainerH.Panel2
            // 
            this.splitContainerH.Panel2.Controls.Add(this.c1FlexGridDetail);
            this.splitContainerH.Size = new System.Drawing.Size(411, 425);
            this.splitContainerH.SplitterDistance = 137;
            this.splitContainerH.TabIndex = 0;
            // 
            // c1FlexGridMain
            // 
            this.c1FlexGridMain.AllowEditing = false;
            this.c1FlexGridMain.ColumnInfo = "5,1,0,0,0,90,Columns:0{Width:42;}\t1{Caption:\"物料代码\";}\t2{Caption:\"物料名称\";}\t3{" +
                "Caption:\"规格型号\";}\t4{Caption:\"物料属性\";}\t";
            this.c1FlexGridMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGridMain.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGridMain.Name = "c1FlexGridMain";
            this.c1FlexGridMain.Rows.Count = 1;
            this.c1FlexGridMain.Rows.DefaultSize = 18;
            this.c1FlexGridMain.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.c1FlexGridMain.Size = new System.Drawing.Size(411, 137);
            this.c1FlexGridMain.StyleInfo = resources.GetString("c1FlexGridMain.StyleInfo");
            this.c1FlexGridMain.TabIndex = 2;
            // 
            // c1FlexGridDetail
            // 
            this.c1FlexGridDetail.AllowEditing = false;
            this.c1FlexGridDetail.ColumnInfo = resources.GetString("c1FlexGridDetail.ColumnInfo");
            this.c1FlexGridDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGridDetail.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGridDetail.Name = "c1FlexGridDetail";
            this.c1FlexGridDetail.Rows.Count = 1;
            this.c1FlexGridDetail.Rows.DefaultSize = 18;
            this.c1FlexGridDetail.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.c1FlexGridDetail.Size = new System.Drawing.Size(411, 284);
            this.c1FlexGridDetail.StyleInfo = resources.GetString("c1FlexGridDetail.StyleInfo");
            this.c1FlexGridDetail.TabIndex = 2;
            // 
            // BomMLevelWhereUseCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlParent);
            this.Controls.Add(this.toolStrip1);
            this.Name = "BomMLevelWhereUseCheck";
            this.Size = new System.Drawing.Size(622, 450);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlParent.ResumeLayout(false);
            this.splitContainerV.Panel1.ResumeLayout(false);
            this.splitContainerV.Panel2.ResumeLayout(false);
            this.splitContainerV.ResumeLayout(false);
            this.splitContainerH.Panel1.ResumeLayout(false);
            this.splitContainerH.Panel2.ResumeLayout(false);
            this.splitContainerH.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridDetail)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsBtnExport;
        private System.Windows.Forms.ToolStripButton tsBtnFilter;
        private System.Windows.Forms.Panel pnlParent;
        private System.Windows.Forms.SplitContainer splitContainerV;
        private System.Windows.Forms.SplitContainer splitContainerH;
        private System.Windows.Forms.TreeView treeViewLeft;
        private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGridMain;
        private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGridDetail;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripButton tsBtnExit;

    }
}
