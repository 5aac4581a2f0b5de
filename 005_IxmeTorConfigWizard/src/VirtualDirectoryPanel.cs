/*
 * A wizard page that chooses where the web application goes in IIS. The user picks either a new
 * site (name, port and host header) or an existing site, picks a new virtual directory or the root
 * folder, and sets whether IIS restarts. The properties field is filled from CustomizationObject
 * by SetValues, which must run before OnActive or ReceiveDialogMessage touch it. OnActive loads
 * the controls from stored properties or from IIS, and the event handlers keep the option groups
 * enabled in step and refill the dependent fields from IisConfig. On Next the input is checked and
 * written back, and returning false keeps the wizard on this page.
 */
using System;
using Framework.Base.Gui;
using IxmeTor.ConfigWizard.Helpers;
using Framework.Kernel;
using System.Windows.Forms;

namespace IxmeTor.ConfigWizard
{
	public class VirtualDirectoryPanel : AbstractWizardPanel
	{
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.RadioButton radioButtonRootFolder;
		private System.Windows.Forms.ComboBox comboBoxExist;
		private System.Windows.Forms.RadioButton radioButtonNewVirtualDirectory;
		private System.Windows.Forms.Panel panelUseExistWebSite;
		private System.Windows.Forms.Panel panelNewWebSite;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.Label labelHead;
		private System.Windows.Forms.TextBox textBoxHead;
		private System.Windows.Forms.RadioButton radioButtonNewWebSite;
		private System.Windows.Forms.ComboBox comboBoxExistWebSite;
		private System.Windows.Forms.RadioButton radioButtonUseExistWebSite;
		private System.Windows.Forms.Label labelWebsiteName;
		private System.Windows.Forms.CheckBox checkBoxRestartIis;
		private System.Windows.Forms.ComboBox comboBoxNewWebSite;
		
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Both site radio buttons are wired to the same CheckedChanged handler. The constructor
		/// replaces the texts set here with resource strings.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelInfo = new System.Windows.Forms.Label();
			this.radioButtonRootFolder = new System.Windows.Forms.RadioButton();
			this.comboBoxExist = new System.Windows.Forms.ComboBox();
			this.radioButtonNewVirtualDirectory = new System.Windows.Forms.RadioButton();
			this.panelUseExistWebSite = new System.Windows.Forms.Panel();
			this.panelNewWebSite = new System.Windows.Forms.Panel();
			this.comboBoxNewWebSite = new System.Windows.Forms.ComboBox();
			this.labelWebsiteName = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxPort = new System.Windows.Forms.TextBox();
			this.labelHead = new System.Windows.Forms.Label();
			this.textBoxHead = new System.Windows.Forms.TextBox();
			this.radioButtonNewWebSite = new System.Windows.Forms.RadioButton();
			this.comboBoxExistWebSite = new System.Windows.Forms.ComboBox();
			this.radioButtonUseExistWebSite = new System.Windows.Forms.RadioButton();
			this.checkBoxRestartIis = new System.Windows.Forms.CheckBox();
			this.panelUseExistWebSite.SuspendLayout();
			this.panelNewWebSite.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(20, 25);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(372, 32);
			this.labelInfo.TabIndex = 15;
			this.labelInfo.Text = "Info";
			
			// 
			// radioButtonRootFolder
			// 
			this.radioButtonRootFolder.AutoSize = true;
			this.radioButtonRootFolder.Location = new System.Drawing.Point(25, 5);
			this.radioButtonRootFolder.Name = "radioButtonRootFolder";
			this.radioButtonRootFolder.Size = new System.Drawing.Size(155, 16);
			this.radioButtonRootFolder.TabIndex = 14;
			this.radioButtonRootFolder.TabStop = true;
			this.radioButtonRootFolder.Text = "Install to Root Folder";
			this.radioButtonRootFolder.UseVisualStyleBackColor = true;
			
			// 
			// comboBoxExist
			// 
			this.comboBoxExist.FormattingEnabled = true;
			this.comboBoxExist.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
			this.comboBoxExist.Location = new System.Drawing.Point(190, 28);
			this.comboBoxExist.MaxDropDownItems = 6;
			this.comboBoxExist.Name = "comboBoxExist";
			this.comboBoxExist.Size = new System.Drawing.Size(230, 20);
			this.comboBoxExist.TabIndex = 1;
			this.comboBoxExist.Enter += new System.EventHandler(this.comboBoxExist_Enter);
			// 
			// radioButtonNewVirtualDirectory
			// 
			this.radioButtonNewVirtualDirectory.AutoSize = true;
			this.radioButtonNewVirtualDirectory.Location = new System.Drawing.Point(25, 29);
			this.radioButtonNewVirtualDirectory.Name = "radioButtonNewVirtualDirectory";
			this.radioButtonNewVirtualDirectory.Size = new System.Drawing.Size(137, 16);
			this.radioButtonNewVirtualDirectory.TabIndex = 15;
			this.radioButtonNewVirtualDirectory.TabStop = true;
			this.radioButtonNewVirtualDirectory.Text = "NewVirtualDirectory";
			this.radioButtonNewVirtualDirectory.UseVisualStyleBackColor = true;
			// 
			// panelUseExistWebSite
			// 
			this.panelUseExistWebSite.Controls.Add(this.comboBoxExist);
			this.panelUseExistWebSite.Controls.Add(this.radioButtonRootFolder);
			this.panelUseExistWebSite.Controls.Add(this.radioButtonNewVirtualDirectory);
			this.panelUseExistWebSite.Location = new System.Drawing.Point(22, 105);
			this.panelUseExistWebSite.Name = "panelUseExistWebSite";
			this.panelUseExistWebSite.Size = new System.Drawing.Size(448, 59);
			this.panelUseExistWebSite.TabIndex = 8;
			// 
			// panelNewWebSite
			// 
			this.panelNewWebSite.Controls.Add(this.comboBoxNewWebSite);
			this.panelNewWebSite.Controls.Add(this.labelWebsiteName);
			this.panelNewWebSite.Controls.Add(this.label2);
			this.panelNewWebSite.Controls.Add(this.textBoxPort);
			this.panelNewWebSite.Controls.Add(this.labelHead);
			this.panelNewWebSite.Controls.Add(this.textBoxHead);
			this.panelNewWebSite.Location = new System.Drawing.Point(22, 194);
			this.panelNewWebSite.Name = "panelNewWebSite";
			this.panelNewWebSite.Size = new System.Drawing.Size(448, 60);
			this.panelNewWebSite.TabIndex = 9;
			// 
			// comboBoxNewWebSite
			// 
			this.comboBoxNewWebSite.FormattingEnabled = true;
			this.comboBoxNewWebSite.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
			this.comboBoxNewWebSite.Location = new System.Drawing.Point(190, 5);
			this.comboBoxNewWebSite.Name = "comboBoxNewWebSite";
			this.comboBoxNewWebSite.Size = new System.Drawing.Size(155, 20);
			this.comboBoxNewWebSite.TabIndex = 0;
			this.comboBoxNewWebSite.SelectedIndexChanged += new System.EventHandler(this.comboBoxNewWebSite_SelectedIndexChanged);
			this.comboBoxNewWebSite.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxNewWebSite_KeyUp);
			// 
			// labelWebsiteName
			// 
			this.labelWebsiteName.AutoSize = true;
			this.labelWebsiteName.Location = new System.Drawing.Point(29, 7);
			this.labelWebsiteName.Name = "labelWebsiteName";
			this.labelWebsiteName.Size = new System.Drawing.Size(71, 12);
			this.labelWebsiteName.TabIndex = 28;
			this.labelWebsiteName.Text = "WebsiteName";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(351, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(11, 12);
			this.label2.TabIndex = 27;
			this.label2.Text = ":";
			// 
			// textBoxPort
			// 
			this.textBoxPort.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
			this.textBoxPort.Location = new System.Drawing.Point(366, 4);
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Size = new System.Drawing.Size(54, 21);
			this.textBoxPort.TabIndex = 1;
			this.textBoxPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPort_KeyPress);
			// 
			// labelHead
			// 
			this.labelHead.AutoSize = true;
			this.labelHead.Location = new System.Drawing.Point(29, 33);
			this.labelHead.Name = "labelHead";
			this.labelHead.Size = new System.Drawing.Size(29, 12);
			this.labelHead.TabIndex = 25;
			this.labelHead.Text = "Head";
			// 
			// textBoxHead
			// 
			this.textBoxHead.Location = new System.Drawing.Point(190, 31);
			this.textBoxHead.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
			this.textBoxHead.Name = "textBoxHead";
			this.textBoxHead.Size = new System.Drawing.Size(230, 21);
			this.textBoxHead.TabIndex = 2;
			// 
			// radioButtonNewWebSite
			// 
			this.radioButtonNewWebSite.AutoSize = true;
			this.radioButtonNewWebSite.Location = new System.Drawing.Point(22, 179);
			this.radioButtonNewWebSite.Name = "radioButtonNewWebSite";
			this.radioButtonNewWebSite.Size = new System.Drawing.Size(83, 16);
			this.radioButtonNewWebSite.TabIndex = 23;
			this.radioButtonNewWebSite.TabStop = true;
			this.radioButtonNewWebSite.Text = "NewWebSite";
			this.radioButtonNewWebSite.UseVisualStyleBackColor = true;
			this.radioButtonNewWebSite.CheckedChanged += new System.EventHandler(this.radioButtonNewWebSite_CheckedChanged);
			// 
			// comboBoxExistWebSite
			// 
			this.comboBoxExistWebSite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxExistWebSite.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
			this.comboBoxExistWebSite.FormattingEnabled = true;
			this.comboBoxExistWebSite.Location = new System.Drawing.Point(212, 83);
			this.comboBoxExistWebSite.Name = "comboBoxExistWebSite";
			this.comboBoxExistWebSite.Size = new System.Drawing.Size(230, 20);
			this.comboBoxExistWebSite.TabIndex = 0;
			this.comboBoxExistWebSite.SelectedIndexChanged += new System.EventHandler(this.comboBoxExistWebSite_SelectedIndexChanged);
			// 
			// radioButtonUseExistWebSite
			// 
			this.radioButtonUseExistWebSite.AutoSize = true;
			this.radioButtonUseExistWebSite.Location = new System.Drawing.Point(22, 84);
			this.radioButtonUseExistWebSite.Name = "radioButtonUseExistWebSite";
			this.radioButtonUseExistWebSite.Size = new System.Drawing.Size(113, 16);
			this.radioButtonUseExistWebSite.TabIndex = 24;
			this.radioButtonUseExistWebSite.TabStop = true;
			this.radioButtonUseExistWebSite.Text = "UseExistWebSite";
			this.radioButtonUseExistWebSite.UseVisualStyleBackColor = true;
			this.radioButtonUseExistWebSite.CheckedChanged += new System.EventHandler(this.radioButtonNewWebSite_CheckedChanged);
			// 
			// checkBoxRestartIis
			// 
			this.checkBoxRestartIis.AutoSize = true;
			this.checkBoxRestartIis.Location = new System.Drawing.Point(294, 259);
			this.checkBoxRestartIis.Name = "checkBoxRestartIis";
			this.checkBoxRestartIis.Size = new System.Drawing.Size(84, 16);
			this.checkBoxRestartIis.TabIndex = 10;
			this.checkBoxRestartIis.Text = "RestartIis";
			this.checkBoxRestartIis.UseVisualStyleBackColor = true;
			// 
			// VirtualDirectoryPanel
			// 
			this.Controls.Add(this.checkBoxRestartIis);
			this.Controls.Add(this.comboBoxExistWebSite);
			this.Controls.Add(this.radioButtonUseExistWebSite);
			this.Controls.Add(this.panelNewWebSite);
			this.Controls.Add(this.panelUseExistWebSite);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.radioButtonNewWebSite);
			this.Name = "VirtualDirectoryPanel";
			this.Size = new System.Drawing.Size(526, 369);
			this.panelUseExistWebSite.ResumeLayout(false);
			this.panelUseExistWebSite.PerformLayout();
			this.panelNewWebSite.ResumeLayout(false);
			this.panelNewWebSite.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region fields
		/// <summary>
		/// Stays null until SetValues runs, so every use of it depends on the customization object
		/// having been set first.
		/// </summary>
		private Properties properties;
		System.ComponentModel.IContainer components = null;
		#endregion

		#region functions
		/// <summary>
		/// Constructor
		/// </summary>
		public VirtualDirectoryPanel()
		{
			// The Visual Designer is used to build this method.     
			// Do NOT change the code inside this method.
			InitializeComponent();

			labelInfo.Text = ResourceService.GetString("IxmeTor.ConfigWizard.VirtualDirectoryPanelExplainMessage.Text");
			labelWebsiteName.Text = ResourceService.GetString("IxmeTor.ConfigWizard.VirtualDirectoryPanelWebsiteName.Text");
			labelHead.Text = ResourceService.GetString("IxmeTor.ConfigWizard.VirtualDirectoryPanelHead.Text");
			radioButtonNewVirtualDirectory.Text = ResourceService.GetString("IxmeTor.ConfigWizard.VirtualDirectoryPanelNewDirectory.Text");
			radioButtonNewWebSite.Text = ResourceService.GetString("IxmeTor.ConfigWizard.VirtualDirectoryPanelNewWebSite.Text");
			radioButtonUseExistWebSite.Text = ResourceService.GetString("IxmeTor.ConfigWizard.VirtualDirectoryPanelUseExistWebSite.Text");
			radioButtonRootFolder.Text = ResourceService.GetString("IxmeTor.ConfigWizard.VirtualDirectoryPanelInstallToRootFolder.Text");
			checkBoxRestartIis.Text = ResourceService.GetString("IxmeTor.ConfigWizard.IisConfigCheckRestartIis.Text");
            // Both combo boxes are bound to the same list object, so within one BindingContext
            // they share a single current position.
            comboBoxNewWebSite.DataSource = comboBoxExistWebSite.DataSource = IisConfig.GetWebsites();
            // This first lists the directories of site id 1. Choosing an existing site later
            // replaces the list with that site's directories.
            comboBoxExist.DataSource = IisConfig.GetVirtualDirectorysName(1);

			CustomizationObjectChanged += new EventHandler(SetValues);
		}
		
		/// <summary>
		/// Activates this panel, called when the panel is displayed.
		/// </summary>
		public override void OnActive()
		{
			base.OnActive();
            // On OS version 5.1 (Windows XP) the new-site option is disabled and the fields come
            // from stored properties, with the port defaulting to 80.
            if (System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor == 1)
            {
                radioButtonNewWebSite.Enabled = radioButtonNewWebSite.Checked = false;
                comboBoxExistWebSite.Text = IisConfig.GetWebSiteName(properties.Get<int>("WebSiteId", 1));
                textBoxPort.Text = properties.Get<int>("Port", 80).ToString();
                textBoxHead.Text = properties.Get<string>("HostHead", string.Empty);
            }
            else if (string.IsNullOrEmpty(properties.Get<string>("WebSiteName", string.Empty)))
            {
                radioButtonNewWebSite.Checked = properties.Get<bool>("InstallWebSite", true);
                comboBoxNewWebSite.Text = IisConfig.GetWebSiteName(properties.Get<int>("WebSiteId", 1));
                textBoxPort.Text = IisConfig.GetWebSitePort(properties.Get<int>("WebSiteId", 1)).ToString();
                textBoxHead.Text = IisConfig.GetWebSiteHostHead(properties.Get<int>("WebSiteId", 1));
            }
            else
            {
                // A saved site name means the page was completed before, so the stored values are
                // shown again. Here the port defaults to 1.
                radioButtonNewWebSite.Checked = properties.Get<bool>("InstallWebSite", true);
                comboBoxNewWebSite.Text = properties.Get<string>("WebSiteName", string.Empty);
                textBoxPort.Text = properties.Get<int>("Port", 1).ToString();
                textBoxHead.Text = properties.Get<string>("HostHead", string.Empty);
            }
            // Setting Checked fires radioButtonNewWebSite_CheckedChanged, which enables the
            // matching panel.
            radioButtonUseExistWebSite.Checked = comboBoxExistWebSite.Enabled = !radioButtonNewWebSite.Checked;
            checkBoxRestartIis.Checked = properties.Get<bool>("RestartIis", true);
			// The new-directory option is always preselected, whatever was chosen last time. Its
			// name defaults to "WebServer".
			radioButtonNewVirtualDirectory.Checked = true;
			comboBoxExist.Text = properties.Get<string>("VirtualDirectoryName", "WebServer");
		}
		
		void SetValues(object sender, EventArgs e)
		{
			properties = (Properties)CustomizationObject;
		}
		
		void radioButtonNewWebSite_CheckedChanged(object sender, EventArgs e)
		{
			// This serves both site radio buttons, so whichever one changes, the two panels end up
			// enabled opposite to each other.
			panelNewWebSite.Enabled = radioButtonNewWebSite.Checked;
			panelUseExistWebSite.Enabled = comboBoxExistWebSite.Enabled = !radioButtonNewWebSite.Checked;
		}

        private void comboBoxNewWebSite_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Port and host header are read from the IIS site whose id matches the selected name.
            // The KeyUp handler repeats this so typed names update them too.
            textBoxPort.Text = IisConfig.GetWebSitePort(IisConfig.GetWebsiteId(comboBoxNewWebSite.Text)).ToString();
            textBoxHead.Text = IisConfig.GetWebSiteHostHead(IisConfig.GetWebsiteId(comboBoxNewWebSite.Text));
        }

        private void comboBoxNewWebSite_KeyUp(object sender, KeyEventArgs e)
        {
            textBoxPort.Text = IisConfig.GetWebSitePort(IisConfig.GetWebsiteId(comboBoxNewWebSite.Text)).ToString();
            textBoxHead.Text = IisConfig.GetWebSiteHostHead(IisConfig.GetWebsiteId(comboBoxNewWebSite.Text));
        }

		void comboBoxExist_Enter(object sender, EventArgs e)
		{
			// Moving focus into the directory box switches the choice away from the root folder.
			radioButtonRootFolder.Checked = false;
			radioButtonNewVirtualDirectory.Checked = true;
		}

        private void comboBoxExistWebSite_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The directories listed are those of the chosen site, found by its IIS id.
            Website site = comboBoxExistWebSite.SelectedItem as Website;
            if (site != null)
                comboBoxExist.DataSource = IisConfig.GetVirtualDirectorysName(site.Id);
        }

        private void textBoxPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The keys allowed through are the digits (48–57), backspace (8), '-' (45) and '/'
            // (47); every other key press is discarded.
            e.Handled = ((e.KeyChar < 48 || e.KeyChar > 57) && e.KeyChar != 8 && e.KeyChar != 45 && e.KeyChar != 47);
        }

        /// <summary>
        /// Receives a dialog message.
        /// </summary>
        public override bool ReceiveDialogMessage(DialogMessage message)
        {
            switch (message)
            {
                // Only Next is validated; every other message falls through and returns true.
                case DialogMessage.Next:
                    {
                        // Validate input and store in Properties, return false if input
                        // is invalid.
                        try
                        {
                            #region 检查输入
                            // Each failed check focuses the offending control and throws. The
                            // catch shows the message and returns false, so only the first failure
                            // is reported.
                            if (radioButtonNewWebSite.Checked && string.IsNullOrEmpty(comboBoxNewWebSite.Text))
                            {
                                comboBoxNewWebSite.Focus();
                                throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.WebSiteNullError.Text"));
                            }
                            if (radioButtonUseExistWebSite.Checked && string.IsNullOrEmpty(comboBoxExistWebSite.Text))
                            {
                                comboBoxExistWebSite.Focus();
                                throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.WebSiteSelectError.Text"));
                            }
                            if (radioButtonNewVirtualDirectory.Checked && string.IsNullOrEmpty(comboBoxExist.Text))
                            {
                                comboBoxExist.Focus();
                                throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.TextNullError.Text"));
                            }
                            if (
                                radioButtonNewWebSite.Checked
                                && textBoxPort.Text.Length == 0
                                )
                            {
                                textBoxPort.Focus();
                                throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.TextPortError.Text"));
                            }
                            // A bare port is tested only when no host header is given. The next
                            // check tests the port and header together.
                            if (
                                radioButtonNewWebSite.Checked
                                && string.IsNullOrEmpty(textBoxHead.Text)
                                && !IisConfig.CheckPort(int.Parse(textBoxPort.Text))
                                )
                            {
                                textBoxPort.Focus();
                                throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.PortError.Text"));
                            }
                            if (
                                radioButtonNewWebSite.Checked
                                && !IisConfig.CheckPortHead(int.Parse(textBoxPort.Text), textBoxHead.Text)
                                )
                            {
                                textBoxPort.Focus();
                                throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.PortHeadError.Text"));
                            }
                            // The flag is reset on every Next, so consent given on an earlier
                            // visit does not carry over.
                            properties.Set<bool>("CoverWebSiteName", false);
                            if (
                                radioButtonNewWebSite.Checked
                                && IisConfig.CheckWebSiteName(comboBoxNewWebSite.Text)
                                )
                            {
                                // When CheckWebSiteName returns true for the name, the user must
                                // confirm. OK sets CoverWebSiteName, and Cancel keeps the wizard
                                // on this page.
                                if (MessageBox.Show(
                                    ResourceService.GetString("IxmeTor.ConfigWizard.WebSiteName.Text"),
                                    ResourceService.GetString("IxmeTor.ConfigWizard.TestSQLCaption.Text"),
                                    MessageBoxButtons.OKCancel
                                    ) == DialogResult.OK)
                                {
                                    properties.Set<bool>("CoverWebSiteName", true);
                                }
                                else
                                {
                                    properties.Set<bool>("CoverWebSiteName", false);
                                    comboBoxNewWebSite.Focus();
                                    return false;
                                }
                            }
                            #endregion
                            Website comboBoxExistWebSite_SelectedValue = (Website)comboBoxExistWebSite.SelectedValue;
                            // A new site is stored with id 1. The cast above only needs a value
                            // when an existing site is chosen, and the check for an empty site
                            // choice has already passed by then.
                            properties.Set<int>("WebSiteId", radioButtonUseExistWebSite.Checked ? comboBoxExistWebSite_SelectedValue.Id : 1);
                            // An empty name makes the next OnActive read the fields from IIS
                            // instead of from properties.
                            properties.Set<string>("WebSiteName", radioButtonNewWebSite.Checked ? comboBoxNewWebSite.Text : string.Empty);

                            properties.Set<string>("RootFolderName", "Root");
                            // Choosing the root folder stores an empty directory name.
                            properties.Set<string>("VirtualDirectoryName", radioButtonNewVirtualDirectory.Checked ? comboBoxExist.Text : string.Empty);
                            // The port is parsed and stored in both modes, because OnActive always
                            // fills the port box.
                            properties.Set<int>("Port", int.Parse(textBoxPort.Text));
                            properties.Set<string>("HostHead", textBoxHead.Text);
                            properties.Set<bool>("RestartIis", checkBoxRestartIis.Checked);
                            properties.Set<bool>("InstallWebSite", radioButtonNewWebSite.Checked);
                            return true;
                        }
                        catch (Exception ex)
                        {
                            MessageService.ShowWarning(ex.Message);
                            return false;
                        }
                    }
            }
            return true;
        }
		#endregion
	}
}
