using System.Windows.Forms;
using DevExpress.XtraBars.Customization;
using Framework.Kernel;
namespace DevExpress.Localization {
	public class DevExpressXtraBarsCustomizationLocalization : CustomizationControl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public DevExpressXtraBarsCustomizationLocalization() {
			this.components = null;
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.tpToolbars.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.toolBarsList)).BeginInit();
			this.tpOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_MenuAnimation.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_largeIcons.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_ShowShortcutInTips.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_showTips.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_showFullMenusAfterDelay.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptionsShowFullMenus.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
			this.tabControl.SuspendLayout();
			this.tpCommands.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lbCommands)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lbCategories)).BeginInit();
			this.pnlNBDlg.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbNBDlgName.Properties)).BeginInit();
			this.SuspendLayout();
			this.btNewBar.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.btNewBar.Text");
			this.lbCategoriesCaption.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.lbCategoriesCaption.Text");
			this.lbCommandsCaption.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.lbCommandsCaption.Text");
			this.btClose.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.btClose.Text");
			this.lbToolbarCaption.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.lbToolbarCaption.Text");
			this.lbDescCaption.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.lbDescCaption.Text");
			this.tpToolbars.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.tpToolbars.Text");
			this.btRenameBar.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.btRenameBar.Text");
			this.btResetBar.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.btResetBar.Text");
			this.btDeleteBar.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.btDeleteBar.Text");
			this.tpOptions.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.tpOptions.Text");
			this.lbOptions_MenuAnimation.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.lbOptions_MenuAnimation.Text");
			this.cbOptions_largeIcons.Properties.Caption = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.cbOptions_largeIcons.Text");
			this.cbOptions_showTips.Properties.Caption = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.cbOptions_showTips.Text");
			this.lbOptions_Other.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.lbOptions_Other.Text");
			this.btOptions_Reset.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.btOptions_Reset.Text");
			this.cbOptions_showFullMenusAfterDelay.Properties.Caption = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.cbOptions_showFullMenusAfterDelay.Text");
			this.cbOptionsShowFullMenus.Properties.Caption = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.cbOptionsShowFullMenus.Text");
			this.lbOptions_PCaption.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.lbOptions_PCaption.Text");
			this.lCommands.Text = "label7";
			this.lCategories.Text = "label6";
			this.tpCommands.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.tpCommands.Text");
			this.lbNBDlgCaption.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.lbNBDlgCaption.Text");
			this.btNBDlgCancel.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.btNBDlgCancel.Text");
			this.btNBDlgOk.Text = ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.Customization.btNBDlgOk.Text");
			this.tpToolbars.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.toolBarsList)).EndInit();
			this.tpOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_MenuAnimation.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_largeIcons.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_ShowShortcutInTips.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_showTips.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptions_showFullMenusAfterDelay.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbOptionsShowFullMenus.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.tpCommands.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lbCommands)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lbCategories)).EndInit();
			this.pnlNBDlg.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbNBDlgName.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
