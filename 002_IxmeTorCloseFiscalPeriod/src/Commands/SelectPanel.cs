/*
 * Wizard page where the user chooses between closing the current period and reopening the previous
 * one. OnActive first checks whether the current year and period are both "0". If so, it disables
 * both choices, makes this the last page and shows an error; otherwise it shows a summary of the
 * current period. It then forces the close choice when the current period equals the start period.
 * The radio choice decides which confirm page follows, and on Next it is stored as the bool
 * property type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.CloseFiscalPeriod.Commands {
    /// <summary>
    /// 参数的设置类.
	/// </summary>
	public class SelectPanel:AbstractWizardPanel {
		private System.Windows.Forms.RadioButton radioButtonUnCheck;
		private System.Windows.Forms.RadioButton radioButtonCheck;
		private System.Windows.Forms.Label labelMessage;
		private Properties properties;

        /// <summary>
        /// 资源的清理.
        /// </summary>
        /// <param name="disposing"></param>
		protected override void Dispose(bool disposing) {
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// 验证界面显示.
        /// </summary>
        private void InitializeComponent() {
			this.radioButtonUnCheck = new System.Windows.Forms.RadioButton();
			this.radioButtonCheck = new System.Windows.Forms.RadioButton();
			this.labelMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// radioButtonUnCheck
			// 
			this.radioButtonUnCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonUnCheck.AutoSize = true;
			this.radioButtonUnCheck.Location = new System.Drawing.Point(204, 268);
			this.radioButtonUnCheck.Name = "radioButtonUnCheck";
			this.radioButtonUnCheck.Size = new System.Drawing.Size(83, 16);
			this.radioButtonUnCheck.TabIndex = 1;
			this.radioButtonUnCheck.TabStop = true;
			this.radioButtonUnCheck.Text = "反期末结帐";
			this.radioButtonUnCheck.UseVisualStyleBackColor = true;
			// 
			// radioButtonCheck
			// 
			this.radioButtonCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.radioButtonCheck.AutoSize = true;
			this.radioButtonCheck.Checked = true;
			this.radioButtonCheck.Location = new System.Drawing.Point(127, 268);
			this.radioButtonCheck.Name = "radioButtonCheck";
			this.radioButtonCheck.Size = new System.Drawing.Size(71, 16);
			this.radioButtonCheck.TabIndex = 2;
			this.radioButtonCheck.TabStop = true;
			this.radioButtonCheck.Text = "期末结帐";
			this.radioButtonCheck.UseVisualStyleBackColor = true;
			this.radioButtonCheck.CheckedChanged += new System.EventHandler(this.radioButtonCheck_CheckedChanged);
			// 
			// labelMessage
			// 
			this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelMessage.AutoSize = true;
			this.labelMessage.Location = new System.Drawing.Point(125, 81);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(47, 12);
			this.labelMessage.TabIndex = 6;
			this.labelMessage.Text = "message";
			// 
			// SelectPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.radioButtonCheck);
			this.Controls.Add(this.radioButtonUnCheck);
			this.Controls.Add(this.labelMessage);
			this.Name = "SelectPanel";
			this.Size = new System.Drawing.Size(467, 322);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初始化.
        /// </summary>
		public SelectPanel() {
            InitializeComponent();
			this.CustomizationObjectChanged += new EventHandler(SetValues);
            // Matches radioButtonCheck being checked by default.
            this.NextWizardPanelID = "ConfirmCheckPanel";
		}

        /// <summary>
        /// 最后一步点击“完成”就执行的方法.
        /// </summary>
        /// <param name="message"></param>
        /// <returns>是否执行成功</returns>
        public override bool ReceiveDialogMessage(DialogMessage message) {
			if (message == DialogMessage.Next) {
				// true means close the period and false means reopen it. It is set on Next, before
				// ListInfoPanel runs the steps.
				properties.Set<bool>("type", this.radioButtonCheck.Checked);
			}
			return true;
		}

        /// <summary>
        /// 界面一显示出来就触发事件.
        /// </summary>
        public override void OnActive() {
			base.OnActive();
			bool isClosedPeriod = this.IsClosedPeriod();
			if (!isClosedPeriod) {
				// If radioButtonCheck was checked, unchecking it raises CheckedChanged, which
				// points NextWizardPanelID at ConfirmUncheckPanel.
				this.radioButtonCheck.Checked = false;
				this.radioButtonCheck.Enabled = false;
				this.radioButtonUnCheck.Checked = false;
				this.radioButtonUnCheck.Enabled = false;
				
				this.IsLastPanel = true;
				this.labelMessage.ForeColor = Color.Red;                
                this.labelMessage.Text = ResourceService.GetString("IxmeTor.CloseFiscalPeriod.SelectErrorMessage.text");
                StatusBarService.SetMessage("当前系统还没有进行结束初始化，请先进行结束初始化！", MessageType.Warning);
			}else {
                // The format slots are {0} year, {1} period, {2} start and {3} end, with the dates
                // stripped of trailing '0' and ':' characters.
                string labelTextTemple = ResourceService.GetString("IxmeTor.CloseFiscalPeriod.SelectPanelNotatiion.text");
                this.labelMessage.Text = string.Format(labelTextTemple,
                    properties.Get<string>("currentYear", string.Empty),
                    properties.Get<string>("currentPeriod", string.Empty),
                    properties.Get<string>("currentStartOn", string.Empty).TrimEnd("0:00:00".ToCharArray()),
                    properties.Get<string>("currentEndOn", string.Empty).TrimEnd("0:00:00".ToCharArray()));
			}

			//如果是第一次期末结帐
			isClosedPeriod = this.CanUnCheck();
			// isClosedPeriod now holds CanUnCheck's result. For example, with current and start
			// both 0/0 the result is false because startYear is "0", so the disabled state from
			// the first branch is kept.
			if (isClosedPeriod) {
				this.radioButtonUnCheck.Checked = false;
				this.radioButtonUnCheck.Enabled = false;
				// If the box was unchecked, this raises CheckedChanged and resets the next page to
				// ConfirmCheckPanel.
				this.radioButtonCheck.Checked = true;
				this.radioButtonCheck.Enabled = true;
				StatusBarService.SetMessage("这是系统的第一次使用期末结帐！", MessageType.Warning);
 
			}
		 }

        /// <summary>
        /// 判断是否为第一次使用期末结帐(如果为第一次使用则不能反结账).
        /// </summary>
        /// <returns></returns>
		private bool CanUnCheck() {
			// Returns true when the current year and period equal the start ones and startYear is
			// not "0". The comparisons are exact string matches, so "01" differs from "1". If all
			// these keys are missing they compare as empty strings, and the result is true.
			if (properties.Get<string>("currentYear", string.Empty) == properties.Get<string>("startYear", string.Empty) &&
				properties.Get<string>("currentPeriod", string.Empty) == properties.Get<string>("startPeriod", string.Empty) &&
				properties.Get<string>("startYear", string.Empty) != "0"
				) {
				return true;
			}
			return false;
		}

        /// <summary>
        /// 判断是否已经结束初始化.
        /// </summary>
        /// <returns></returns>
		private bool IsClosedPeriod() {
			// Returns false only when both values are exactly "0"; empty or missing values count
			// as initialized.
			if (properties.Get<string>("currentYear", string.Empty) == "0" &&
				properties.Get<string>("currentPeriod", string.Empty) == "0"
				) {
				return false;
			}
			return true;
		}

        /// <summary>
        /// 有参自定义事件.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void SetValues(object sender, System.EventArgs e) {
			properties = (Properties)this.CustomizationObject;
		}

        /// <summary>
        /// 是否反结帐状态发生改变事件.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void radioButtonCheck_CheckedChanged(object sender,System.EventArgs e) {
			// Radio buttons in the same container are mutually exclusive, so this one handler
			// covers both choices.
			if (this.radioButtonCheck.Checked) {
                this.NextWizardPanelID = "ConfirmCheckPanel";
            } else
            {
                this.NextWizardPanelID = "ConfirmUncheckPanel";
            }
		}


	}
}
