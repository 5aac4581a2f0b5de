/*
 * Wizard page that shows a confirmation summary and then leads to the panel with ID InfoListPanel.
 * When the wizard assigns a new customization object, the page caches it as a Properties
 * collection. Each time the page becomes active, it fills its two labels from resource strings,
 * and the summary includes the current time and the stored start year and period.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.Kernel;
 
namespace IxmeTor.ClosePeriod.Commands
{
	/// <summary>
	/// Summary description for ConfirmUnclosePanel.
	/// </summary>
	public class ConfirmUnclosePanel : AbstractWizardPanel
	{
		private System.Windows.Forms.Label labelNextNote;
		private System.Windows.Forms.Label labelNotation;
		private System.ComponentModel.IContainer components = null;

		public ConfirmUnclosePanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Refreshes the cached properties whenever the customization object changes; this must
			// happen before OnActive reads them.
			CustomizationObjectChanged += new EventHandler(SetValues);
			NextWizardPanelID ="InfoListPanel";

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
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
			this.labelNextNote.Location = new System.Drawing.Point(123, 255);
			this.labelNextNote.Name = "labelNextNote";
			this.labelNextNote.Size = new System.Drawing.Size(65, 12);
			this.labelNextNote.TabIndex = 5;
			this.labelNextNote.Text = "NextRemark";
			// 
			// labelNotation
			// 
			this.labelNotation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelNotation.AutoSize = true;
			this.labelNotation.Location = new System.Drawing.Point(121, 87);
			this.labelNotation.Name = "labelNotation";
			this.labelNotation.Size = new System.Drawing.Size(77, 12);
			this.labelNotation.TabIndex = 6;
			this.labelNotation.Text = "ResourceText";
			// 
			// ConfirmUnclosePanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.labelNotation);
			this.Controls.Add(this.labelNextNote);
			this.Name = "ConfirmUnclosePanel";
			this.Size = new System.Drawing.Size(467, 322);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region dialog message implementation
		/// <summary>
		/// Returns true for every message without examining it.
		/// </summary>
		public override bool ReceiveDialogMessage(DialogMessage message)
		{
			return true; 
		}
		#endregion

        public override void OnActive()
        {
            SetLabelText();
        }

        #region 提示文本相关实现

        /// <summary>
        /// 设置提示文本
        /// </summary>
        private void SetLabelText()
        {

            this.labelNextNote.Text = Framework.Kernel.ResourceService.GetString("IxmeTor.ClosePeriod.ConfirmUnclose.NextNotation.text");

            string Unclose = Framework.Kernel.ResourceService.GetString("IxmeTor.ClosePeriod.ConfirmUncloseSummary.text");
            // The resource format receives the current time, startYear and startPeriod as
            // arguments 0 to 2; properties stays null until SetValues has run.
            this.labelNotation.Text = String.Format(Unclose, System.DateTime.Now, properties.Get("startYear").ToString(), properties.Get("startPeriod").ToString());
            

        }
        #endregion


        #region 相关代码实现
        #region 自定义变量
        /// <summary>
        /// 参数集合
        /// </summary>
        private Framework.Kernel.Properties properties;
        #endregion

        #region 绑定数据
        /// <summary>
        /// 绑定数据
        /// </summary>
        private void SetValues(object sender, EventArgs e)
        {

            // The explicit cast throws InvalidCastException if the customization object is not a
            // Properties collection.
            properties = (Framework.Kernel.Properties) CustomizationObject;
        }
        #endregion

        #endregion
	}
}
