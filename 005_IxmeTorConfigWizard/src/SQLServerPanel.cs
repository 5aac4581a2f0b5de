/*
 * Wizard page where the user picks a SQL Server and an authentication mode; the entries are
 * checked and stored in the shared Properties. SetNextPanel decides from the server name whether
 * the database is local. It sets isDBInLocal and routes Next to InfoListPanel for a local server
 * or SetDatabaseRoot for a remote one. It reruns on activation and whenever the name changes.
 * Windows authentication is accepted only for a local server, and a SQL login is tested before the
 * wizard may advance. properties arrives through CustomizationObjectChanged, so SetValues must run
 * before OnActive.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;

using Framework.Base;
using Framework.Base.Gui;
using Framework.Kernel;
using IxmeTor.ConfigWizard.Helpers;

namespace IxmeTor.ConfigWizard
{
	public partial class SQLServerPanel : AbstractWizardPanel
	{
        Properties properties;
        /// <summary>
        /// True when SetNextPanel last judged the server to be local; it decides both the next page
        /// and whether Windows authentication is allowed.
        /// </summary>
        bool isDBInLocal = false;
        private System.Windows.Forms.ComboBox comboBoxServerName;
        private System.Windows.Forms.Label labelServerName;
        private System.Windows.Forms.RadioButton radioButtonWindowsValidate;
        private System.Windows.Forms.RadioButton radioButtonSqlServerValidate;
        private System.Windows.Forms.Label labelInfo;
        private Panel panel1;
        private Label labelValidatePassword;
        private Label labelValidateUser;
        private TextBox textBoxPassword;
        private TextBox textBoxUser;
        private Label lblSerName;
        /// <summary>
        /// Hidden in the designer, yet its Checked state is saved as IsHk and makes SetNextPanel
        /// treat the server as local.
        /// </summary>
        private RadioButton radioButtonHk;
        private Panel panel2;
        private RadioButton radioButtonGc;

		public SQLServerPanel()
		{
			InitializeComponent();

            labelInfo.Text = ResourceService.GetString("IxmeTor.ConfigWizard.SqlServerInfo.Text");
            labelServerName.Text = ResourceService.GetString("IxmeTor.ConfigWizard.SqlServerPanelSelectServer.Text");
            radioButtonWindowsValidate.Text = ResourceService.GetString("IxmeTor.ConfigWizard.SqlServerPanelWindowsValidate.Text");
            radioButtonSqlServerValidate.Text = ResourceService.GetString("IxmeTor.ConfigWizard.SqlServerPanelSqlServerValidate.Text");
            labelValidateUser.Text = ResourceService.GetString("IxmeTor.ConfigWizard.SqlServerPanelValidateUser.Text");
            labelValidatePassword.Text = ResourceService.GetString("IxmeTor.ConfigWizard.SqlServerPanelValidatePassword.Text");
            lblSerName.Text = ResourceService.GetString("IxmeTor.ConfigWizard.SerChangeName.Text");
            
            // Windows authentication is the default, so the user and password fields start
            // disabled.
            radioButtonWindowsValidate.Checked = true;
            textBoxPassword.Enabled = labelValidatePassword.Enabled = textBoxUser.Enabled = labelValidateUser.Enabled = radioButtonSqlServerValidate.Checked;
            
            CustomizationObjectChanged += new EventHandler(SetValues);
		}

        public override void OnActive()
        {
            base.OnActive();           

            // The server list is enumerated only once per panel instance; later activations reuse
            // the bound list.
            if (comboBoxServerName.DataSource == null)
            {
                using (new WaitCursor())
                {
                    comboBoxServerName.DataSource = ListSqlServers.SqlServers;
                }
            }

            // SetNextPanel is called directly so isDBInLocal and the next page match the restored
            // server name.
            comboBoxServerName.Text = properties.Get("ServerName", string.Empty);
            SetNextPanel();
            // Falls back to "sa" when no user has been stored yet.
            textBoxUser.Text = properties.Get("User", "sa");
            textBoxPassword.Text = properties.Get("Password", string.Empty);
            radioButtonHk.Checked = properties.Get("IsHk", false);            
        }

        private void radioButtonSqlServerValidate_CheckedChanged(object sender, System.EventArgs e)
        {
            textBoxPassword.Enabled = labelValidatePassword.Enabled = textBoxUser.Enabled = labelValidateUser.Enabled = radioButtonSqlServerValidate.Checked;
        }

        public override bool ReceiveDialogMessage(DialogMessage message)
        {
            // Only Next is validated; Back and any other message pass straight through.
            if (message != DialogMessage.Next)
            {
                return true;
            }

            try
            {                
                if (string.IsNullOrEmpty(comboBoxServerName.Text))
                {
                    comboBoxServerName.Focus();
                    // Each failed check throws, so the single catch shows one warning and returns
                    // false, which keeps the wizard on this page.
                    throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.SelectSqlServerNullError.Text"));
                }
                if (radioButtonSqlServerValidate.Checked && string.IsNullOrEmpty(textBoxUser.Text))
                {
                    textBoxUser.Focus();
                    throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.UserPasswordNullError.Text"));
                }
                // Windows authentication with a remote server is refused, and SQL Server
                // authentication is selected so the user can enter a login.
                if (!isDBInLocal && radioButtonWindowsValidate.Checked)
                {
                    radioButtonSqlServerValidate.Checked = true;
                    throw new Exception("请使用SQL Server身份验证方式");
                }

                properties.Set("ServerName", comboBoxServerName.Text);
                properties.Set("IsHk", radioButtonHk.Checked);

			    // Windows authentication clears User and Password, so credentials from an earlier
			    // SQL login are not carried into later steps.
			    if (radioButtonWindowsValidate.Checked)
			    {
                    properties.Set("Integrated", true);
                    properties.Set("User", string.Empty);
                    properties.Set("Password", string.Empty);
			    }
			    else
			    {
                    properties.Set("Integrated", false);
                    properties.Set("User", textBoxUser.Text);
                    properties.Set("Password", textBoxPassword.Text);
			    }

                // Only a SQL login is tested here. Any exception from TestConnection reaches the
                // catch and blocks Next.
                if (radioButtonSqlServerValidate.Checked)
                {
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                    builder.DataSource = properties.Get("ServerName", string.Empty);
                    builder.InitialCatalog = "master";
                    builder.UserID = properties.Get("User", string.Empty);
                    builder.Password = properties.Get("Password", string.Empty);
                    properties.Set("SqlConnectionString", builder.ConnectionString);
                    SqlConfig.TestConnection(properties.Get("SqlConnectionString", string.Empty));
                }

                // A local or Hk target carries no dbPath or backupPath values into later steps.
                if (isDBInLocal || radioButtonHk.Checked)
                {
                    properties.Set("dbPath", string.Empty);
                    properties.Set("backupPath", string.Empty);
                }

				return true;
			}
			catch (Exception e)
			{
                MessageService.ShowWarning(e.Message);
				return false;
			}
        }
        
        void SetValues(object sender, EventArgs e)
        {
            properties = (Properties)CustomizationObject;
        }

        private void comboBoxServerName_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetNextPanel();

            // Picking a remote server from the list forces SQL authentication and disables the
            // Windows option. Typed names only reroute via TextUpdate, and the check at Next still
            // rejects Windows authentication.
            if (!isDBInLocal)
            {
                radioButtonSqlServerValidate.Checked = true;
                radioButtonWindowsValidate.Enabled = false;
            }
            else
            {
                radioButtonWindowsValidate.Enabled = true;
            }            
        }

        private void comboBoxServerName_TextUpdate(object sender, EventArgs e)
        {
            SetNextPanel();
        }                  

        /// <summary>
        /// Runs only when Hk becomes checked, which makes SetNextPanel count the server as local.
        /// </summary>
        private void radioButtonHk_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonHk.Checked)
            {
                SetNextPanel();
            }
        }

        private void SetNextPanel()
        {
            string serverName = string.Empty;
            if (!string.IsNullOrEmpty(comboBoxServerName.Text))
                serverName = comboBoxServerName.Text;
            // Only the host part before a backslash or a comma (the port) counts, so "MYPC\SQLEXPRESS"
            // is compared by "MYPC" and "(local),3306" by "(local)".
            string[] splitArr = serverName.Split('\\', ',');

            // An empty name splits into a single empty element, which matches none of the local
            // forms, so it routes to SetDatabaseRoot.
            if (splitArr != null && splitArr.Length > 0)
            {
                // The machine name is compared without regard to case, but "(local)" and "." must
                // match exactly. For example, on machine BUILD01 the name "build01\SQLEXPRESS"
                // counts as local, while "(LOCAL)" does not.
                if (Environment.MachineName.ToLower() == splitArr[0].ToLower()
                    || splitArr[0] == "(local)"
                    || splitArr[0] == "."
                    || radioButtonHk.Checked)
                {
                    if (!isDBInLocal)
                        isDBInLocal = true;

                    if (NextWizardPanelID != "InfoListPanel")
                        NextWizardPanelID = "InfoListPanel";
                }
                else
                {
                    if (isDBInLocal)
                        isDBInLocal = false;
                    
                    if (NextWizardPanelID != "SetDatabaseRoot")
                        NextWizardPanelID = "SetDatabaseRoot";
                }
            }
        }
	}
}
