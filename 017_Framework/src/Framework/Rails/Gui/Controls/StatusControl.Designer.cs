namespace Framework.Rails.Gui.Controls
{
    partial class StatusControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusControl));
            this.statusImage = new Framework.WinControls.StatusImage(this.components);
            this.ribbonButtonCancel = new Framework.WinControls.RibbonButton();
            this.ribbonButtonClose = new Framework.WinControls.RibbonButton();
            this.ribbonButtonCheck = new Framework.WinControls.RibbonButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.statusImage)).BeginInit();
            this.SuspendLayout();
            // 
            // statusImage
            // 
            this.statusImage.ClickChangeState = false;
            this.statusImage.DataSource = null;
            this.statusImage.DisplayMember = "Image";
            this.statusImage.IsPressed = false;
            this.statusImage.Location = new System.Drawing.Point(11, 10);
            this.statusImage.Margin = new System.Windows.Forms.Padding(0);
            this.statusImage.Name = "statusImage";
            this.statusImage.SelectedItem = null;
            this.statusImage.Size = new System.Drawing.Size(48, 44);
            this.statusImage.TabIndex = 5;
            this.statusImage.TabStop = false;
            this.toolTip.SetToolTip(this.statusImage, "打开");
            this.statusImage.Value = null;
            this.statusImage.ValueMember = "Value";
            this.statusImage.Click += new System.EventHandler(this.statusImage_Click);
            // 
            // ribbonButtonCancel
            // 
            this.ribbonButtonCancel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ribbonButtonCancel.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCancel.Image")));
            this.ribbonButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButtonCancel.IsFlat = true;
            this.ribbonButtonCancel.IsPressed = false;
            this.ribbonButtonCancel.Location = new System.Drawing.Point(60, 38);
            this.ribbonButtonCancel.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButtonCancel.Name = "ribbonButtonCancel";
            this.ribbonButtonCancel.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButtonCancel.Size = new System.Drawing.Size(55, 16);
            this.ribbonButtonCancel.TabIndex = 2;
            this.ribbonButtonCancel.Tag = "CE";
            this.ribbonButtonCancel.Text = "作废";
            this.ribbonButtonCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ribbonButtonCancel.Click += new System.EventHandler(this.ribbonButton_Click);
            // 
            // ribbonButtonClose
            // 
            this.ribbonButtonClose.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ribbonButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonClose.Image")));
            this.ribbonButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButtonClose.IsFlat = true;
            this.ribbonButtonClose.IsPressed = false;
            this.ribbonButtonClose.Location = new System.Drawing.Point(60, 22);
            this.ribbonButtonClose.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButtonClose.Name = "ribbonButtonClose";
            this.ribbonButtonClose.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButtonClose.Size = new System.Drawing.Size(55, 16);
            this.ribbonButtonClose.TabIndex = 1;
            this.ribbonButtonClose.Tag = "CO";
            this.ribbonButtonClose.Text = "关闭";
            this.ribbonButtonClose.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ribbonButtonClose.Click += new System.EventHandler(this.ribbonButton_Click);
            // 
            // ribbonButtonCheck
            // 
            this.ribbonButtonCheck.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ribbonButtonCheck.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCheck.Image")));
            this.ribbonButtonCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ribbonButtonCheck.IsFlat = true;
            this.ribbonButtonCheck.IsPressed = false;
            this.ribbonButtonCheck.Location = new System.Drawing.Point(60, 7);
            this.ribbonButtonCheck.Margin = new System.Windows.Forms.Padding(1);
            this.ribbonButtonCheck.Name = "ribbonButtonCheck";
            this.ribbonButtonCheck.Padding = new System.Windows.Forms.Padding(2);
            this.ribbonButtonCheck.Size = new System.Drawing.Size(55, 16);
            this.ribbonButtonCheck.TabIndex = 0;
            this.ribbonButtonCheck.Tag = "CK";
            this.ribbonButtonCheck.Text = "审核";
            this.ribbonButtonCheck.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ribbonButtonCheck.Click += new System.EventHandler(this.ribbonButton_Click);
            // 
            // StatusControl
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(238)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.statusImage);
            this.Controls.Add(this.ribbonButtonCancel);
            this.Controls.Add(this.ribbonButtonClose);
            this.Controls.Add(this.ribbonButtonCheck);
            this.DoubleBuffered = true;
            this.Name = "StatusControl";
            this.Size = new System.Drawing.Size(122, 69);
            ((System.ComponentModel.ISupportInitialize)(this.statusImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Framework.WinControls.StatusImage statusImage;
        private Framework.WinControls.RibbonButton ribbonButtonCancel;
        private Framework.WinControls.RibbonButton ribbonButtonClose;
        private Framework.WinControls.RibbonButton ribbonButtonCheck;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
