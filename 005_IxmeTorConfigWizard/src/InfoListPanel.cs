/*
 * Final wizard page that runs the installation and shows its progress. OnActive builds two
 * master-database connection strings from the shared Properties, optionally deletes an existing
 * IIS site root, then queues install actions on an InstallerController and calls Install. The
 * controller's Doing event appends a row with the action title. Done replaces that last row with
 * the same title and a success or failure icon, so each Done must follow its own Doing. properties
 * is only assigned by the CustomizationObjectChanged handler, so that event must fire before
 * OnActive.
 */
using System;
using System.ServiceProcess;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel.Design.Serialization;

using Framework.Base;
using Framework.Base.Gui;
using Framework.Kernel;
using IxmeTor.ConfigWizard.Actions;
using IxmeTor.ConfigWizard.Helpers;

namespace IxmeTor.ConfigWizard
{
	public partial class InfoListPanel : AbstractWizardPanel
	{
        Properties properties;
        /// <summary>
        /// Log file under the common application data folder; the controller writes to it and the
        /// Log link opens it.
        /// </summary>
        string installLogPath;
        private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ListView listViewInfoList;
        private System.Windows.Forms.ColumnHeader columnHeader;
		private System.Windows.Forms.LinkLabel linkLabelLog;

		public InfoListPanel()
		{
			InitializeComponent();
            CustomizationObjectChanged += new EventHandler(SetValues);

            if (string.IsNullOrEmpty(installLogPath))
			{
                installLogPath = Path.Combine(Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), "InstallLog.txt");
            }
		}
        
        public override void OnActive()
        {
            base.OnActive();               
            // Both navigation buttons stay disabled until the queued actions have run.
            EnablePrevious = false;
            EnableNext = false;

            // Stored as AuthSqlConnectionString with integrated security, whichever authentication
            // mode the SQL page recorded.
            SqlConnectionStringBuilder authBuilder = new SqlConnectionStringBuilder();
            authBuilder.DataSource = properties.Get("ServerName", string.Empty);
            authBuilder.InitialCatalog = "master";
            authBuilder.IntegratedSecurity = true;
            properties.Set("AuthSqlConnectionString", authBuilder.ConnectionString);

            // Overwrites SqlConnectionString with a SQL-login string; when Windows authentication
            // was chosen, User and Password are empty here.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = properties.Get("ServerName", string.Empty);
            builder.InitialCatalog = "master";
            builder.UserID = properties.Get("User", string.Empty);
            builder.Password = properties.Get("Password", string.Empty);
            properties.Set("SqlConnectionString", builder.ConnectionString);

            // The keys "Success" and "Faile" must match the strings controller_Done passes when it
            // adds a row.
            ImageList imagelist = new ImageList();
            imagelist.Images.Clear();
            imagelist.Images.Add("Success", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Success"));
            imagelist.Images.Add("Faile", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Faile"));
            imagelist.Images.Add("Info", ResourceService.GetBitmap("Icons.16x16.SystemConfig.Info"));

            listViewInfoList.Items.Clear();
            listViewInfoList.SmallImageList = imagelist;
            columnHeader.Width = listViewInfoList.Width - 5;
            columnHeader.Text = ResourceService.GetString("IxmeTor.ConfigWizard.ConfigInfo.Text");
            linkLabelLog.Text = ResourceService.GetString("IxmeTor.ConfigWizard.CheckLog.Txt");

            // When CoverWebSiteName is set, the root of the site named WebSiteName is deleted
            // before any action is queued.
            if (properties.Get("CoverWebSiteName", false))
            {
                IisConfig.DeleteRoot(IisConfig.GetWebsiteId(properties.Get("WebSiteName", string.Empty)));
            }

            InstallerController controller = new InstallerController(installLogPath);
            controller.Doing += new EventHandler(controller_Doing);
            controller.Done += new InstallerController.ActionFinishedEventHandler(controller_Done);

            Trace.WriteLine("Starting Installation");
            Trace.Indent();
            
            controller.AddAction(new WebsiteInstall(properties));
            controller.AddAction(new ConfigModel(properties));
            controller.AddAction(new GrantPermission(properties));

            if (properties.Get("RestartIis", true))
            {
                controller.AddAction(new RestartIis(properties));
            }

            // The firewall action is queued only on Windows XP, Server 2003 or an OS that
            // OsVersion cannot identify.
            if (OsVersion.GetOsVersion() == OsVersion.Version.WinXP ||
                OsVersion.GetOsVersion() == OsVersion.Version.Win2003 ||
                OsVersion.GetOsVersion() == OsVersion.Version.Unknown)
            {
                controller.AddAction(new SetFirewall(properties));
            }

            // MSDTC is queued ahead of DatabaseInstall and WriteConfig.
            controller.AddAction(new RunMSDTC(properties));
            controller.AddAction(new DatabaseInstall(properties));
            controller.AddAction(new WriteConfig(properties));

            // The code after this call reads ErrorOccuredDuringInstallation, so it treats the
            // installation as finished once Install returns.
            controller.Install();
            
            Trace.Unindent();
            Trace.WriteLine("Installation Complete.");
            Trace.Flush();
            Trace.Close();

            EnablePrevious = true;
            EnableNext = true;

            // After any failed action, Previous is enabled again but Next stays disabled.
            if (controller.ErrorOccuredDuringInstallation)
            {
                EnableNext = false;
            }
        }

        void controller_Done(object sender, ActionFinishedEventArgs args)
        {
            // An empty Message counts as success. Either way the in-progress row that Doing added
            // is removed, which throws if the list is empty.
            IAction cur = sender as IAction;
            if (string.IsNullOrEmpty(args.Message))
            {
                listViewInfoList.Items.RemoveAt(listViewInfoList.Items.Count - 1);
                listViewInfoList.Items.Add(cur.Title, "Success");
            }
            else
            {
                listViewInfoList.Items.RemoveAt(listViewInfoList.Items.Count - 1);
                listViewInfoList.Items.Add(cur.Title, "Faile");
            }
            // Update repaints the list immediately so each result shows while the next action
            // runs.
            listViewInfoList.Update();
        }
        
        void controller_Doing(object sender, EventArgs e)
        {
            IAction cur = sender as IAction;
            listViewInfoList.Items.Add(cur.Title);
            listViewInfoList.Update();
        }

        /// <summary>
        /// Returns true for every message, so this page never blocks navigation.
        /// </summary>
        public override bool ReceiveDialogMessage(DialogMessage message)
        {
            return true;
        }        

        void SetValues(object sender, EventArgs e)
        {
            properties = (Properties)CustomizationObject;
        }

		private void linkLabelLog_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            System.Diagnostics.Process.Start("notepad.exe", installLogPath);
		}        
	}
}
