/*
 * Turns the command-line arguments passed as Owner into one shared Properties bag. It then shows
 * the configuration wizard, runs the install actions silently, or removes a site or virtual
 * directory. Where a value has more than one source, a parsed argument wins over Ioc.config or the
 * stored Properties.Config settings, which win over built-in defaults. Every action created here
 * gets the same Properties instance, so the keys set before the try block are what those actions
 * read.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using Framework.Kernel;
using IxmeTor.ConfigWizard.Actions;
using IxmeTor.ConfigWizard.Helpers;
using System.IO;
using Framework.Base.Gui;

namespace IxmeTor.ConfigWizard
{
    public class CreateCommand : AbstractCommand
    {
        private string[] args;
        private Properties properties = new Properties();

        public CreateCommand()
        {
        }

        public override void Run()
        {
            args = (string[])Owner;
            // With no arguments at all the wizard is shown, the same as an interactive install
            // request.
            bool installNext = args.Length == 0;
            RegexArgs ra = new RegexArgs(args);
          
            //检查数据库服务是否开启
            if (!string.IsNullOrEmpty(ra.StringSERVER) && !SqlConfig.CheckSqlServerNameExists(ra.StringSERVER))
            {
                // The server is checked only when one was given. An unknown name aborts before any
                // property is set, and because this is outside the try block the exception reaches
                // the caller, not MessageService.
                throw new Exception(ResourceService.GetString("IxmeTor.ConfigWizard.SqlServerNameIsNotExists.Text"));
            }
           
            properties.Set<string>("defaultWebServerPath", Path.GetFullPath(Path.Combine(FileUtility.RootPath, "webserver")));
            properties.Set<string>("defaultAppServerPath", Path.GetFullPath(Path.Combine(FileUtility.RootPath, "bin")));
            properties.Set<string>("WebSiteName", ra.StringW);
            // The port defaults to 80; a non-numeric value makes int.Parse throw here, also
            // outside the try block.
            properties.Set<int>("Port", !string.IsNullOrEmpty(ra.Port) ? int.Parse(ra.Port) : 80);
            properties.Set<string>("HostHead", ra.StringH);
            Properties iocproperties = PropertyService.Get<Properties>("Properties.Config", new Properties());
            properties.Set<bool>("InstallWebSite", !string.IsNullOrEmpty(ra.StringW) || iocproperties.Get<bool>("InstallWebSite",true));
            properties.Set<int>("WebSiteId", !string.IsNullOrEmpty(ra.WID) ? int.Parse(ra.WID) : iocproperties.Get<int>("WebSiteId", 1));
            properties.Set<string>("VirtualDirectoryName", !string.IsNullOrEmpty(ra.StringV) ? ra.StringV : iocproperties.Get<string>("WebSiteName", "webserver"));
            properties.Set<string>("FrameworkVersion", !string.IsNullOrEmpty(ra.StringVER) ? ra.StringVER : "2.0");
            

            XmlDocument xmlIoc = new XmlDocument();
            xmlIoc.Load(properties.Get<string>("defaultWebServerPath", Path.GetFullPath(Path.Combine(FileUtility.RootPath, "webserver"))) + @"\Ioc.config");
            // The indexers pick the first element of each name, so only the parameters of the
            // first component are read; a missing element throws NullReferenceException.
            XmlNode Prames = xmlIoc["configuration"]["components"]["component"]["parameters"];

            string pattern;
            foreach (XmlNode node in Prames.ChildNodes)
            {
                // A value of "*" in the file counts as empty, so the argument or default is used
                // instead.
                pattern = node.InnerText != "*" ? node.InnerText : string.Empty;
                switch (node.Name)
                {
                    case "server":
                        // Argument first, then the file value, then "(local)". The next line swaps
                        // "(local)" for the machine name, so "(local)\SQLEXPRESS" on machine HOST
                        // becomes "HOST\SQLEXPRESS".
                        string server = !string.IsNullOrEmpty(ra.StringSERVER) ? ra.StringSERVER : (string.IsNullOrEmpty(pattern) ? "(local)" : pattern);
                        server = server.Replace("(local)", System.Environment.MachineName);
                        properties.Set<string>("ServerName", server);
                        break;
                    case "integrated":
                        // An integrated node takes user and password from the arguments only,
                        // possibly empty. A uid or pwd node later in the file overwrites them, so
                        // node order matters.
                        properties.Set<string>("User", ra.StringUID);
                        properties.Set<string>("Password", ra.StringPWD);
                        break;
                    case "uid":
                        properties.Set<string>("User", string.IsNullOrEmpty(ra.StringUID) ? pattern : ra.StringUID);
                         break;
                    case "pwd":
                        properties.Set<string>("Password", string.IsNullOrEmpty(ra.StringPWD) ? pattern : ra.StringPWD);
                        break;
                    case "dbPath":
                        properties.Set<string>("dbPath", pattern);
                        break;
                    case "backupPath":
                        properties.Set<string>("backupPath", pattern);
                        break;
                    default:
                        break;
                }
            }

            // No user means Windows authentication (DatabaseInstall writes it into Ioc.config).
            properties.Set<bool>("Integrated", string.IsNullOrEmpty(properties.Get<string>("User", string.Empty)));

            // Both strings target master, the first with Windows authentication and the second
            // with SQL credentials. They are built after the loop so they see the final server,
            // user and password.
            properties.Set<string>("AuthSqlConnectionString", string.Format("Data Source={0};Initial Catalog={1};Integrated Security=SSPI",
                    properties.Get<string>("ServerName", string.Empty),
                    "master"));

            properties.Set<string>("SqlConnectionString", string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3}",
                  properties.Get<string>("ServerName", string.Empty),
                  "master",
                  properties.Get<string>("User", string.Empty),
                  properties.Get<string>("Password", string.Empty)));

            // 要自动化输入(执行)，需保证以下参数存在：
            // defaultWebServerPath 目标文件路径
            // defaultAppServerPath 实际文件路径
            // WebSiteName 网站名称
            // Port 端口
            // HostHead 网站主机头
            // User 数据库服务器连接用户
            // Password 数据库服务器连接口令
            // ServerName 数据库服务器名称

            try
            {
                if ((ra.BoolI && !ra.BoolS) || installNext)
                {
                    using (WizardDialog wizard = new WizardDialog("${res:IxmeTor.ConfigWizard.Title.Text}", properties, "/Framework/Wizards/ConfigWizard"))
                    {
                        wizard.ControlBox = false;
                        wizard.ShowInTaskbar = true;
                        if (wizard.ShowDialog() == DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                else if (ra.BoolI && ra.BoolS)
                {
                    WebsiteInstall webInstall = new WebsiteInstall(properties);
                    GrantPermission grantPermission = new GrantPermission(properties);
                    RestartIis restartIis = new RestartIis(properties);
                    DatabaseInstall databaseInstall = new DatabaseInstall(properties);

                    // Silent install runs the four actions directly in this order, not through
                    // InstallerController, so an exception in one skips the rest and is reported
                    // by the catch below.
                    webInstall.Do();
                    grantPermission.Do();
                    restartIis.Do();
                    databaseInstall.Do();
                }
                else if (ra.BoolU)
                {
                    // Uninstall picks its target from the arguments. With neither StringW nor WID
                    // it undoes the website install, and with StringW alone it deletes that site
                    // by name. With WID and StringV but no StringW it deletes the virtual
                    // directory, and any other combination does nothing.
                    if (string.IsNullOrEmpty(ra.StringW) && string.IsNullOrEmpty(ra.WID))
                    {
                        WebsiteInstall webInstall = new WebsiteInstall(properties);
                        webInstall.Undo();
                    }
                    else if (!string.IsNullOrEmpty(ra.StringW) && string.IsNullOrEmpty(ra.WID))
                    {
                        IisConfig.DeleteRoot(IisConfig.GetWebsiteId(ra.StringW));
                    }
                    else if (string.IsNullOrEmpty(ra.StringW) && !string.IsNullOrEmpty(ra.WID) && !string.IsNullOrEmpty(ra.StringV))
                    {
                        IisConfig.DeleteVirtualRoot(int.Parse(ra.WID), ra.StringV);
                    }
                }
            }
            catch (Exception ex) { MessageService.ShowError(ex); }
        }
    }
}
