/*
 * Checks that the configured database is reachable and then writes the server and login settings
 * into the web server's Ioc.config. With an empty User it grants a Windows service account a
 * trusted login through the administrative connection string and tests that string. Otherwise it
 * tests the SQL-authentication connection string. The parameters under
 * configuration/components/component/parameters are rewritten only after the test succeeds, so a
 * failed connection throws before the file is loaded and leaves it unchanged.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using Framework.Kernel;
using ConfigWizard.Properties;
using IxmeTor.ConfigWizard.Helpers;

namespace IxmeTor.ConfigWizard.Actions
{
    /// <summary>
    /// 安装配置的数据库。
    /// </summary>
    public class DatabaseInstall : ActionBase
    {
        public DatabaseInstall(Framework.Kernel.Properties properties) : base(properties)
        {
            this.Title = "测试链接数据库";
            this.Id = "DatabaseInstall";
            this.Message = string.Empty;
        }

        /// <summary>
        /// 创建数据库
        /// </summary>
        public override void Do()
        {
            var user = this.Properties.Get("User", string.Empty);
            var pwd = this.Properties.Get("Password", string.Empty);
            var authSqlConnectionString = this.Properties.Get("AuthSqlConnectionString", string.Empty);
            var sqlConnectionString = this.Properties.Get("SqlConnectionString", string.Empty);
            var loginName = string.Empty;
            var winUser = string.Empty;
            // 用户名为空时使用系统用户方式
            if (string.IsNullOrEmpty(user))
            {
                // On Windows Server 2003 the web server identity is NETWORK SERVICE; every other
                // detected version uses the local ASPNET account, for example PC1\ASPNET.
                if (OsVersion.GetOsVersion() == OsVersion.Version.Win2003)
                {
                    winUser = "NT AUTHORITY\\NETWORK SERVICE";
                }
                else
                {
                    winUser = System.Environment.MachineName + "\\" + "ASPNET";
                }

                // 授于权限
                SqlConfig.CreateTrustedLoginAccount(authSqlConnectionString, winUser);
                // 检查创建是否成功
                SqlConfig.TestConnection(authSqlConnectionString);
            }
            else
            {
                SqlConfig.TestConnection(sqlConnectionString);
            }

            // 调整webserver/ioc.config 配置
            var path = Path.Combine(this.Properties.Get("defaultWebServerPath", Path.GetFullPath(Path.Combine(FileUtility.RootPath, "webserver"))), "Ioc.config");
            // ServerName falls back to (local) and Integrated to true when the wizard has not set
            // them.
            var serverName = this.Properties.Get("ServerName", "(local)");
            var intergrated = this.Properties.Get("Integrated", true);

            var xmldoc = new XmlDocument();
            xmldoc.Load(path);
            // Only the first matching parameters element is edited, and child elements with names
            // not handled below keep their values.
            var childs = xmldoc.SelectSingleNode("configuration/components/component/parameters").ChildNodes;
            // 如果是本机必须使用  (local)，
            // 如果是其它机器，由用户输入。
            foreach (XmlNode node in childs)
            {
                switch (node.Name)
                {
                    case "server":
                        // The local machine name is replaced by "(local)", so "PC1\SQL" becomes
                        // "(local)\SQL" and "PC1,1433" "(local),1433"; remote names stay as typed.
                        var machineName = System.Environment.MachineName;
                        var sn = serverName;
                        if (string.Equals(serverName, machineName, StringComparison.OrdinalIgnoreCase))
                        {
                            sn = "(local)";
                        }
                        else if (serverName.StartsWith(machineName + "\\", StringComparison.OrdinalIgnoreCase) || serverName.StartsWith(machineName + ",", StringComparison.OrdinalIgnoreCase))
                        {
                            sn = "(local)" + serverName.Substring(machineName.Length);
                        }
                        node.InnerText = sn;
                        break;
                    case "integrated":
                        node.InnerText = intergrated.ToString();
                        break;
                    case "uid":
                        // uid takes User trimmed, with sa as the fallback; an empty User from the
                        // integrated path writes an empty string.
                        node.InnerText = this.Properties.Get("User", "sa").Trim();
                        break;
                    case "pwd":
                        var pwd1 = this.Properties.Get("Password", "*").Trim();
                        // An empty or whitespace-only password is trimmed to empty and stored as
                        // *, so the pwd element is never left blank.
                        node.InnerText = !string.IsNullOrEmpty(pwd1) ? pwd1 : "*";
                        break;
                    case "dbPath":
                        node.InnerText = this.Properties.Get("dbPath", string.Empty);
                        break;
                    case "backupPath":
                        node.InnerText = this.Properties.Get("backupPath", string.Empty);
                        break;
                }
            }

            xmldoc.Save(path);
        }
    }
}
