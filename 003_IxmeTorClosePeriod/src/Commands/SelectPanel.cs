/*
 * First wizard page, which chooses between closing and unclosing the period. On activation it
 * checks that periodStartOn and periodEndOn are set. It then enables only the option that the
 * current year and period allow and sets the next page to match. If neither option is allowed, the
 * page becomes the last one and shows a red warning. When Next is pressed, the close radio
 * button's state is saved as the "type" flag that InfoListPanel reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.ClosePeriod.Commands{
	/// <summary>
	/// 描述：
	///   该类是向导界面SelectPanel。
	///
	/// 功能：
	///   1、设置向导界面操作说明；
	///
	/// </summary>
	public class SelectPanel : AbstractWizardPanel {
		
		private Properties properties;
		private RadioButton radioButtonUnclose;
		private RadioButton radioButtonClose;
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
			this.radioButtonUnclose = new System.Windows.Forms.RadioButton();
			this.radioButtonClose = new System.Windows.Forms.RadioButton();
			this.labelNotation = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// radioButtonUnclose
			// 
			this.radioButtonUnclose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonUnclose.AutoSize = true;
			this.radioButtonUnclose.Location = new System.Drawing.Point(211, 264);
			this.radioButtonUnclose.Name = "radioButtonUnclose";
			this.radioButtonUnclose.Size = new System.Drawing.Size(95, 16);
			this.radioButtonUnclose.TabIndex = 1;
			this.radioButtonUnclose.TabStop = true;
			this.radioButtonUnclose.Text = "反结束初始化";
			this.radioButtonUnclose.UseVisualStyleBackColor = true;
			// 
			// radioButtonClose
			// 
			this.radioButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonClose.AutoSize = true;
			this.radioButtonClose.Checked = true;
			this.radioButtonClose.Location = new System.Drawing.Point(121, 264);
			this.radioButtonClose.Name = "radioButtonClose";
			this.radioButtonClose.Size = new System.Drawing.Size(83, 16);
			this.radioButtonClose.TabIndex = 2;
			this.radioButtonClose.TabStop = true;
			this.radioButtonClose.Text = "结束初始化";
			this.radioButtonClose.UseVisualStyleBackColor = true;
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
			// SelectPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.radioButtonClose);
			this.Controls.Add(this.radioButtonUnclose);
			this.Controls.Add(this.labelNotation);
			this.Name = "SelectPanel";
			this.Size = new System.Drawing.Size(467, 322);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 构造函数
		/// </summary>
		public SelectPanel() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			CustomizationObjectChanged += new EventHandler(SetValues);
		}
		
		public override bool ReceiveDialogMessage(Framework.Kernel.DialogMessage message)
		{	
			if (message == Framework.Kernel.DialogMessage.Next) {
			    // Only Next stores the choice: true selects close, false selects unclose.
			    properties.Set<bool>("type",radioButtonClose.Checked);
			}
			return true;
		}

		public override void OnActive()
		{	
			labelNotation.Text = ResourceService.GetString("IxmeTor.ClosePeriod.SelectPanelNotation1.text");
			if (IsSetPeriod()) {
				SetRadioButton();
			} else {
				radioButtonClose.Checked = false;
				radioButtonClose.Enabled = false;
				radioButtonUnclose.Checked = false;
				radioButtonUnclose.Enabled = false;
				IsLastPanel = true;
				labelNotation.ForeColor = Color.Red;
				labelNotation.Text = ResourceService.GetString("IxmeTor.ClosePeriod.SelectPanelNotation2.text");
				StatusBarService.SetMessage("当前还没有设置期间，请先进行期间设置！", MessageType.Warning);
			}
		}

		private bool IsSetPeriod()
		{
		    return !string.IsNullOrEmpty(properties.Get<string>("periodStartOn",string.Empty)) && !string.IsNullOrEmpty(properties.Get<string>("periodEndOn",string.Empty));
		}
		
		private void SetRadioButton()  {
			bool temp;
			// The values are compared as strings against "0"; a zero currentYear or currentPeriod
			// sends control to the close-only branch below.
			temp = (properties.Get("currentYear").ToString().CompareTo("0") == 0) || (properties.Get("currentPeriod").ToString().CompareTo("0") == 0); 
			
			if(!temp){
				radioButtonClose.Checked = false;
				radioButtonClose.Enabled = false;
			
				// Year and period are combined as year*100+period, so year 7 and period 3 give
				// 703, and periods up to 99 keep their order.
				int current = int.Parse(properties.Get("currentYear").ToString()) * 100 +  int.Parse(properties.Get("currentPeriod").ToString());
				int start = int.Parse(properties.Get("startYear").ToString()) *100 + int.Parse(properties.Get("startPeriod").ToString()); 
				
				// Unclose is allowed only while the current period has not moved past the start: a
				// current value of 703 against a start of 703 passes, while 704 does not.
				temp = current <= start ;
				if (!temp) {
					radioButtonUnclose.Checked = false;
					radioButtonUnclose.Enabled = false;
					IsLastPanel = true;
					labelNotation.ForeColor = Color.Red;
     
					String str = ResourceService.GetString("IxmeTor.ClosePeriod.SelectOutOfDate.text");
					labelNotation.Text = String.Format(str,properties.Get("currentYear").ToString(),properties.Get("currentPeriod").ToString());
      
					StatusBarService.SetMessage("反结束初始化已经过期！", MessageType.Warning);
				} else {
					radioButtonUnclose.Checked = true;
					radioButtonUnclose.Enabled = true;
					NextWizardPanelID = "ConfirmUnclosePanel";
				}
			} else {
				radioButtonClose.Checked = true;
				radioButtonClose.Enabled = true;
				radioButtonUnclose.Checked = false;
				radioButtonUnclose.Enabled = false;
				NextWizardPanelID = "ConfirmClosePanel";  	
			}
		}

		private void SetValues(object sender, EventArgs e) {
			properties = (Framework.Kernel.Properties)this.CustomizationObject;
		}		
	}
}
