using Framework.Base.Gui;

namespace IxmeTor.ConfigWizard
{
    public class WelcomePanel : AbstractWizardPanel, IWelcomePanel
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WelcomePanel";
            this.Size = new System.Drawing.Size(395, 302);
            this.ResumeLayout(false);
        }
        
        public WelcomePanel()
		{
            SetupFromXmlStream(GetType().Assembly.GetManifestResourceStream("Resources.WelcomePanel.xfrm"));
		}
        public override bool ReceiveDialogMessage(Framework.Kernel.DialogMessage message)
        {
            return true;
        }
        public string Message
        {
            set
            {
                xmlLoader.SetValue("labelMessage", "Text", value);
            }
        }

        public string Title
        {
            set
            {
                xmlLoader.SetValue("labelTitle", "Text", value);
            }
        }
	}
}
