namespace Framework.Rails.Gui.Controls {
	partial class PopupForm {
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposing used resources.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.ToolTip toolTip;
		private Framework.WinControls.RibbonGallery ribbonGallery;
		private Framework.WinControls.RibbonButton ribbonButton1;
		private Framework.WinControls.RibbonButton ribbonButton2;
		private Framework.WinControls.RibbonButton ribbonButton3;
		private Framework.WinControls.RibbonButton ribbonButton4;
		private Framework.WinControls.RibbonButton ribbonButton5;
		private Framework.WinControls.RibbonButton ribbonButton6;
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.labelTitle = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.ribbonButton1 = new Framework.WinControls.RibbonButton();
			this.ribbonButton2 = new Framework.WinControls.RibbonButton();
			this.ribbonButton3 = new Framework.WinControls.RibbonButton();
			this.ribbonButton4 = new Framework.WinControls.RibbonButton();
			this.ribbonButton5 = new Framework.WinControls.RibbonButton();
			this.ribbonButton6 = new Framework.WinControls.RibbonButton();
			this.ribbonGallery = new Framework.WinControls.RibbonGallery();
			this.ribbonGallery.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.Color.Gainsboro;
			this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTitle.ForeColor = System.Drawing.Color.Black;
			this.labelTitle.Location = new System.Drawing.Point(0, 0);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(114, 21);
			this.labelTitle.TabIndex = 0;
			this.labelTitle.Text = "设置状态";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ribbonButton1
			// 
			this.ribbonButton1.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.ribbonButton1.IsFlat = true;
			this.ribbonButton1.IsPressed = false;
			this.ribbonButton1.Location = new System.Drawing.Point(2, 2);
			this.ribbonButton1.Margin = new System.Windows.Forms.Padding(1);
			this.ribbonButton1.Name = "ribbonButton1";
			this.ribbonButton1.Padding = new System.Windows.Forms.Padding(2);
			this.ribbonButton1.Size = new System.Drawing.Size(54, 48);
			this.ribbonButton1.TabIndex = 8;
			this.ribbonButton1.Tag = "CK";
			this.ribbonButton1.Text = "审核";
			this.ribbonButton1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.ribbonButton1, "审核");
			this.ribbonButton1.Click += new System.EventHandler(this.ribbonButton_Click);
			// 
			// ribbonButton2
			// 
			this.ribbonButton2.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.ribbonButton2.IsFlat = true;
			this.ribbonButton2.IsPressed = false;
			this.ribbonButton2.Location = new System.Drawing.Point(58, 2);
			this.ribbonButton2.Margin = new System.Windows.Forms.Padding(1);
			this.ribbonButton2.Name = "ribbonButton2";
			this.ribbonButton2.Padding = new System.Windows.Forms.Padding(2);
			this.ribbonButton2.Size = new System.Drawing.Size(54, 48);
			this.ribbonButton2.TabIndex = 9;
			this.ribbonButton2.Tag = "=OP";
			this.ribbonButton2.Text = "反审核";
			this.ribbonButton2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.ribbonButton2, "反审核");
			this.ribbonButton2.Click += new System.EventHandler(this.ribbonButton_Click);
			// 
			// ribbonButton3
			// 
			this.ribbonButton3.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.ribbonButton3.IsFlat = true;
			this.ribbonButton3.IsPressed = false;
			this.ribbonButton3.Location = new System.Drawing.Point(2, 52);
			this.ribbonButton3.Margin = new System.Windows.Forms.Padding(1);
			this.ribbonButton3.Name = "ribbonButton3";
			this.ribbonButton3.Padding = new System.Windows.Forms.Padding(2);
			this.ribbonButton3.Size = new System.Drawing.Size(54, 48);
			this.ribbonButton3.TabIndex = 10;
			this.ribbonButton3.Tag = "CO";
			this.ribbonButton3.Text = "关闭";
			this.ribbonButton3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.ribbonButton3, "关闭");
			this.ribbonButton3.Click += new System.EventHandler(this.ribbonButton_Click);
			// 
			// ribbonButton4
			// 
			this.ribbonButton4.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.ribbonButton4.IsFlat = true;
			this.ribbonButton4.IsPressed = false;
			this.ribbonButton4.Location = new System.Drawing.Point(58, 52);
			this.ribbonButton4.Margin = new System.Windows.Forms.Padding(1);
			this.ribbonButton4.Name = "ribbonButton4";
			this.ribbonButton4.Padding = new System.Windows.Forms.Padding(2);
			this.ribbonButton4.Size = new System.Drawing.Size(54, 48);
			this.ribbonButton4.TabIndex = 11;
			this.ribbonButton4.Tag = "=CK";
			this.ribbonButton4.Text = "反关闭";
			this.ribbonButton4.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.ribbonButton4, "反关闭");
			this.ribbonButton4.Click += new System.EventHandler(this.ribbonButton_Click);
			// 
			// ribbonButton5
			// 
			this.ribbonButton5.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.ribbonButton5.IsFlat = true;
			this.ribbonButton5.IsPressed = false;
			this.ribbonButton5.Location = new System.Drawing.Point(2, 102);
			this.ribbonButton5.Margin = new System.Windows.Forms.Padding(1);
			this.ribbonButton5.Name = "ribbonButton5";
			this.ribbonButton5.Padding = new System.Windows.Forms.Padding(2);
			this.ribbonButton5.Size = new System.Drawing.Size(54, 48);
			this.ribbonButton5.TabIndex = 12;
			this.ribbonButton5.Tag = "OP";
			this.ribbonButton5.Text = "打开";
			this.ribbonButton5.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.ribbonButton5, "打开");
			this.ribbonButton5.Click += new System.EventHandler(this.ribbonButton_Click);
			// 
			// ribbonButton6
			// 
			this.ribbonButton6.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.ribbonButton6.IsFlat = true;
			this.ribbonButton6.IsPressed = false;
			this.ribbonButton6.Location = new System.Drawing.Point(58, 102);
			this.ribbonButton6.Margin = new System.Windows.Forms.Padding(1);
			this.ribbonButton6.Name = "ribbonButton6";
			this.ribbonButton6.Padding = new System.Windows.Forms.Padding(2);
			this.ribbonButton6.Size = new System.Drawing.Size(54, 48);
			this.ribbonButton6.TabIndex = 13;
			this.ribbonButton6.Tag = "CE";
			this.ribbonButton6.Text = "作废";
			this.ribbonButton6.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.ribbonButton6, "作废");
			this.ribbonButton6.Click += new System.EventHandler(this.ribbonButton_Click);
			// 
			// ribbonGallery
			// 
			this.ribbonGallery.Controls.Add(this.ribbonButton1);
			this.ribbonGallery.Controls.Add(this.ribbonButton2);
			this.ribbonGallery.Controls.Add(this.ribbonButton3);
			this.ribbonGallery.Controls.Add(this.ribbonButton4);
			this.ribbonGallery.Controls.Add(this.ribbonButton5);
			this.ribbonGallery.Controls.Add(this.ribbonButton6);
			this.ribbonGallery.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ribbonGallery.Location = new System.Drawing.Point(0, 21);
			this.ribbonGallery.Margin = new System.Windows.Forms.Padding(1);
			this.ribbonGallery.Name = "ribbonGallery";
			this.ribbonGallery.Padding = new System.Windows.Forms.Padding(1);
			this.ribbonGallery.Size = new System.Drawing.Size(114, 152);
			this.ribbonGallery.TabIndex = 1;
			// 
			// PopupForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(114, 173);
			this.Controls.Add(this.ribbonGallery);
			this.Controls.Add(this.labelTitle);
			this.Name = "PopupForm";
			this.ribbonGallery.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
