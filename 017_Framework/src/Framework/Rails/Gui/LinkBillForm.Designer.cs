namespace Framework.Rails.Gui 
{
    partial class LinkBillForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinkBillForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelUp = new System.Windows.Forms.Panel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsBtnUpPreQuery = new System.Windows.Forms.ToolStripButton();
            this.tsBtnUpNextQuery = new System.Windows.Forms.ToolStripButton();
            this.tabControlUp = new System.Windows.Forms.TabControl();
            this.tabPageUp1 = new System.Windows.Forms.TabPage();
            this.panelUp1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panelDown = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsBtnDownPreQuery = new System.Windows.Forms.ToolStripButton();
            this.tsBtnDownNextQuery = new System.Windows.Forms.ToolStripButton();
            this.tabControlDown = new System.Windows.Forms.TabControl();
            this.tabPageDown1 = new System.Windows.Forms.TabPage();
            this.panelDown1 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox1.SuspendLayout();
            this.panelUp.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tabControlUp.SuspendLayout();
            this.tabPageUp1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panelDown.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tabControlDown.SuspendLayout();
            this.tabPageDown1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panelUp);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(813, 243);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "上关联单据";
            // 
            // panelUp
            // 
            this.panelUp.Controls.Add(this.splitContainer3);
            this.panelUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUp.Location = new System.Drawing.Point(3, 16);
            this.panelUp.Name = "panelUp";
            this.panelUp.Size = new System.Drawing.Size(807, 224);
            this.panelUp.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.toolStrip2);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.tabControlUp);
            this.splitContainer3.Size = new System.Drawing.Size(807, 224);
            this.splitContainer3.SplitterDistance = 25;
            this.splitContainer3.TabIndex = 1;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnUpPreQuery,
            this.tsBtnUpNextQuery});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(807, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // tsBtnUpPreQuery
            // 
            this.tsBtnUpPreQuery.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnUpPreQuery.Image")));
            this.tsBtnUpPreQuery.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnUpPreQuery.Name = "tsBtnUpPreQuery";
            this.tsBtnUpPreQuery.Size = new System.Drawing.Size(58, 22);
            this.tsBtnUpPreQuery.Text = "上查";
            this.tsBtnUpPreQuery.Click += new System.EventHandler(this.tsBtnUpPreQuery_Click);
            // 
            // tsBtnUpNextQuery
            // 
            this.tsBtnUpNextQuery.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnUpNextQuery.Image")));
            this.tsBtnUpNextQuery.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnUpNextQuery.Name = "tsBtnUpNextQuery";
            this.tsBtnUpNextQuery.Size = new System.Drawing.Size(58, 22);
            this.tsBtnUpNextQuery.Text = "下查";
            // 
            // tabControlUp
            // 
            this.tabControlUp.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControlUp.Controls.Add(this.tabPageUp1);
            this.tabControlUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlUp.Location = new System.Drawing.Point(0, 0);
            this.tabControlUp.Name = "tabControlUp";
            this.tabControlUp.SelectedIndex = 0;
            this.tabControlUp.Size = new System.Drawing.Size(807, 195);
            this.tabControlUp.TabIndex = 0;
            // 
            // tabPageUp1
            // 
            this.tabPageUp1.Controls.Add(this.panelUp1);
            this.tabPageUp1.Location = new System.Drawing.Point(4, 4);
            this.tabPageUp1.Name = "tabPageUp1";
            this.tabPageUp1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageUp1.Size = new System.Drawing.Size(799, 169);
            this.tabPageUp1.TabIndex = 0;
            this.tabPageUp1.Text = "tabPageUp1";
            this.tabPageUp1.UseVisualStyleBackColor = true;
            // 
            // panelUp1
            // 
            this.panelUp1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUp1.Location = new System.Drawing.Point(3, 3);
            this.panelUp1.Name = "panelUp1";
            this.panelUp1.Size = new System.Drawing.Size(793, 163);
            this.panelUp1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.panelDown);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(813, 256);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "下关联单据";
            // 
            // panelDown
            // 
            this.panelDown.Controls.Add(this.splitContainer2);
            this.panelDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDown.Location = new System.Drawing.Point(3, 16);
            this.panelDown.Name = "panelDown";
            this.panelDown.Size = new System.Drawing.Size(807, 237);
            this.panelDown.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.toolStrip1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tabControlDown);
            this.splitContainer2.Size = new System.Drawing.Size(807, 237);
            this.splitContainer2.SplitterDistance = 25;
            this.splitContainer2.TabIndex = 1;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnDownPreQuery,
            this.tsBtnDownNextQuery});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(807, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsBtnDownPreQuery
            // 
            this.tsBtnDownPreQuery.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnDownPreQuery.Image")));
            this.tsBtnDownPreQuery.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnDownPreQuery.Name = "tsBtnDownPreQuery";
            this.tsBtnDownPreQuery.Size = new System.Drawing.Size(58, 22);
            this.tsBtnDownPreQuery.Text = "上查";
            // 
            // tsBtnDownNextQuery
            // 
            this.tsBtnDownNextQuery.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnDownNextQuery.Image")));
            this.tsBtnDownNextQuery.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnDownNextQuery.Name = "tsBtnDownNextQuery";
            this.tsBtnDownNextQuery.Size = new System.Drawing.Size(58, 22);
            this.tsBtnDownNextQuery.Text = "下查";
            this.tsBtnDownNextQuery.Click += new System.EventHandler(this.tsBtnDownNextQuery_Click);
            // 
            // tabControlDown
            // 
            this.tabControlDown.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControlDown.Controls.Add(this.tabPageDown1);
            this.tabControlDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlDown.Location = new System.Drawing.Point(0, 0);
            this.tabControlDown.Name = "tabControlDown";
            this.tabControlDown.SelectedIndex = 0;
            this.tabControlDown.Size = new System.Drawing.Size(807, 208);
            this.tabControlDown.TabIndex = 0;
            // 
            // tabPageDown1
            // 
            this.tabPageDown1.Controls.Add(this.panelDown1);
            this.tabPageDown1.Location = new System.Drawing.Point(4, 4);
            this.tabPageDown1.Name = "tabPageDown1";
            this.tabPageDown1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDown1.Size = new System.Drawing.Size(799, 182);
            this.tabPageDown1.TabIndex = 1;
            this.tabPageDown1.Text = "tabPageDown1";
            this.tabPageDown1.UseVisualStyleBackColor = true;
            // 
            // panelDown1
            // 
            this.panelDown1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDown1.Location = new System.Drawing.Point(3, 3);
            this.panelDown1.Name = "panelDown1";
            this.panelDown1.Size = new System.Drawing.Size(793, 176);
            this.panelDown1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(813, 503);
            this.panel1.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Size = new System.Drawing.Size(813, 503);
            this.splitContainer1.SplitterDistance = 243;
            this.splitContainer1.TabIndex = 2;
            // 
            // LinkBillForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(813, 503);
            this.Controls.Add(this.panel1);
            this.Name = "LinkBillForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "关联单据";
            this.groupBox1.ResumeLayout(false);
            this.panelUp.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tabControlUp.ResumeLayout(false);
            this.tabPageUp1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.panelDown.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabControlDown.ResumeLayout(false);
            this.tabPageDown1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panelUp;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel panelDown;
        private System.Windows.Forms.TabControl tabControlUp;
        private System.Windows.Forms.TabPage tabPageUp1;
        private System.Windows.Forms.TabControl tabControlDown;
        private System.Windows.Forms.TabPage tabPageDown1;
        private System.Windows.Forms.Panel panelUp1;
        private System.Windows.Forms.Panel panelDown1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsBtnDownPreQuery;
        private System.Windows.Forms.ToolStripButton tsBtnDownNextQuery;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton tsBtnUpPreQuery;
        private System.Windows.Forms.ToolStripButton tsBtnUpNextQuery;
    }
}
