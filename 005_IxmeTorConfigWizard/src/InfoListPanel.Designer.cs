namespace IxmeTor.ConfigWizard
{
	partial class InfoListPanel
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.linkLabelLog = new System.Windows.Forms.LinkLabel();
            this.listViewInfoList = new System.Windows.Forms.ListView();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.linkLabelLog);
            this.panel1.Controls.Add(this.listViewInfoList);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(526, 369);
            this.panel1.TabIndex = 2;
            // 
            // linkLabelLog
            // 
            this.linkLabelLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.linkLabelLog.AutoSize = true;
            this.linkLabelLog.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabelLog.Location = new System.Drawing.Point(377, 327);
            this.linkLabelLog.Name = "linkLabelLog";
            this.linkLabelLog.Size = new System.Drawing.Size(23, 12);
            this.linkLabelLog.TabIndex = 2;
            this.linkLabelLog.TabStop = true;
            this.linkLabelLog.Text = "Log";
            this.linkLabelLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabelLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLog_LinkClicked);
            // 
            // listViewInfoList
            // 
            this.listViewInfoList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewInfoList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
            this.listViewInfoList.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listViewInfoList.GridLines = true;
            this.listViewInfoList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewInfoList.Location = new System.Drawing.Point(20, 25);
            this.listViewInfoList.MultiSelect = false;
            this.listViewInfoList.Name = "listViewInfoList";
            this.listViewInfoList.Size = new System.Drawing.Size(492, 291);
            this.listViewInfoList.TabIndex = 1;
            this.listViewInfoList.UseCompatibleStateImageBehavior = false;
            this.listViewInfoList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader
            // 
            this.columnHeader.Text = "Info";
            // 
            // InfoListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "InfoListPanel";
            this.Size = new System.Drawing.Size(526, 369);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
