/*
 * Wizard confirmation page shown before a close. It picks up the shared Properties when the wizard
 * hands over its customization object. On activation it fills its labels from resources,
 * formatting the summary with the current time, startYear and startPeriod. Next always leads to
 * InfoListPanel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Framework.Kernel;
using Framework.Base.Gui;

namespace IxmeTor.ClosePeriod.Commands {
	/// <summary>
	/// 描述：确认界面
	/// 主要功能：
	/// 1、界面操作说明
	/// 2、提供控件设置和客户数据数据绑定
	/// </summary>
	public class ConfirmClosePanel : AbstractWizardPanel
	{

		private Framework.Kernel.Properties properties;
		private Label labelNextNote;
		private Label labelNotation;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelNextNote = new System.Windows.Forms.Label();
			this.labelNotation = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelNextNote
			// 
			this.labelNextNote.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelNextNote.AutoSize = true;
			this.labelNextNote.Location = new System.Drawing.Point(121, 255);
			this.labelNextNote.Name = "labelNextNote";
			this.labelNextNote.Size = new System.Drawing.Size(53, 12);
			this.labelNextNote.TabIndex = 5;
			this.labelNextNote.Text = "NextNote";
			// 
			// labelNotation
			// 
			this.labelNotation.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.labelNotation.AutoSize = true;
			this.labelNotation.Location = new System.Drawing.Point(121, 87);
			this.labelNotation.Name = "labelNotation";
			this.labelNotation.Size = new System.Drawing.Size(77, 12);
			this.labelNotation.TabIndex = 6;
			this.labelNotation.Text = "ResourceText";
			// 
			// ConfirmClosePanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.labelNotation);
			this.Controls.Add(this.labelNextNote);
			this.Name = "ConfirmClosePanel";
			this.Size = new System.Drawing.Size(467, 322);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components = null;
		public ConfirmClosePanel()
		{
			InitializeComponent();			
			CustomizationObjectChanged += new EventHandler(SetValues);
			NextWizardPanelID = "InfoListPanel";
		}
		
		public override bool ReceiveDialogMessage(Framework.Kernel.DialogMessage message)
		{
			return true;
		}

		public override void OnActive()
		{
			SetLableText();	     
		}
		
		private void SetLableText()
		{
			labelNextNote.Text = ResourceService.GetString("IxmeTor.ClosePeriod.ConfirmClose.NextNotation.text");
			string tempStr = ResourceService.GetString("IxmeTor.ClosePeriod.ConfirmCloseSummary.text");
			// The resource text's placeholders {0}, {1} and {2} receive DateTime.Now, startYear
			// and startPeriod, so properties must already have been set by SetValues before
			// OnActive runs.
			labelNotation.Text = string.Format(tempStr,DateTime.Now, properties.Get("startYear").ToString(),properties.Get("startPeriod").ToString());
		}
		
		private void SetValues(object sender, EventArgs e)
		{
			properties = (Framework.Kernel.Properties)this.CustomizationObject;
		}
	}
}
