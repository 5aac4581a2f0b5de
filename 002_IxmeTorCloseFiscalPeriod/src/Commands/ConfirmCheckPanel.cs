/*
 * Wizard page that shows a summary of the period about to be closed. The shared Properties bag
 * arrives through CustomizationObjectChanged, and SetValues keeps it in the properties field.
 * OnActive then fills both labels from resource strings and the current* values, so the bag must
 * be set before the page is shown. The next page is always ListInfoPanel, and ReceiveDialogMessage
 * accepts every message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.CloseFiscalPeriod.Commands {
    /// <summary>
    /// 确认结账页面.
    /// </summary>
	public class ConfirmCheckPanel : AbstractWizardPanel {
		private System.Windows.Forms.Label labelConfirmMessage;
		private System.Windows.Forms.Label labelNotation;
        private Properties properties;

        /// <summary>
        /// 资源的清理.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 验证界面显示.
        /// </summary>
		private void InitializeComponent() {
			this.labelConfirmMessage = new System.Windows.Forms.Label();
			this.labelNotation = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelConfirmMessage
			// 
			this.labelConfirmMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelConfirmMessage.AutoSize = true;
			this.labelConfirmMessage.Location = new System.Drawing.Point(123, 78);
			this.labelConfirmMessage.Name = "labelConfirmMessage";
			this.labelConfirmMessage.Size = new System.Drawing.Size(47, 12);
			this.labelConfirmMessage.TabIndex = 6;
			this.labelConfirmMessage.Text = "Message";
			// 
			// labelNotation
			// 
			this.labelNotation.AutoSize = true;
			this.labelNotation.Location = new System.Drawing.Point(123, 191);
			this.labelNotation.Name = "labelNotation";
			this.labelNotation.Size = new System.Drawing.Size(53, 12);
			this.labelNotation.TabIndex = 7;
			this.labelNotation.Text = "Notation";
			// 
			// ConfirmCheckPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.labelNotation);
			this.Controls.Add(this.labelConfirmMessage);
			this.Name = "ConfirmCheckPanel";
			this.Size = new System.Drawing.Size(467, 322);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// No container is created in InitializeComponent, so this stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初始化.
        /// </summary>
		public ConfirmCheckPanel() {
           
			InitializeComponent();
			this.CustomizationObjectChanged += new EventHandler(SetValues);
            this.NextWizardPanelID = "ListInfoPanel";
            
		}
       /// <summary>
       /// 界面一显示出来就触发事件.
       /// </summary>
		public override void OnActive() {
			this.SetLableText();
		}

        /// <summary>
        /// 重设Label文本.
        /// </summary>
		private void SetLableText(){
			this.labelNotation.Text = ResourceService.GetString("IxmeTor.CloseFiscalPeriod.ConfirmCheckOutNext.text");
			string messageFormat = ResourceService.GetString("IxmeTor.CloseFiscalPeriod.ConfirmCheck.Summary.text");
			// Format slots are {0} the present time, {1} year, {2} period, {3} start and {4} end,
			// and missing keys give empty strings. TrimEnd treats '0' and ':' as a set of
			// characters and strips any trailing run of them, not the literal suffix.
			this.labelConfirmMessage.Text = string.Format(messageFormat,
				DateTime.Now,
				properties.Get<string>("currentYear",string.Empty),
                properties.Get<string>("currentPeriod", string.Empty),
				properties.Get<string>("currentStartOn",string.Empty).TrimEnd("0:00:00".ToCharArray()),
				properties.Get<string>("currentEndOn",string.Empty).TrimEnd("0:00:00".ToCharArray()));
		}

        /// <summary>
        /// 最后一步点击“完成”就执行的方法.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>是否执行成功</returns>
        public override bool ReceiveDialogMessage(DialogMessage message) {
		 // Every message is accepted, so this page never holds the wizard back.
		 return true;	
		 }

        /// <summary>
        /// 自定义事件.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void SetValues(object sender, System.EventArgs e) {
			properties = (Properties)this.CustomizationObject;
		}
	}
}
