/*
 * Holds one static Windsor container for the whole process. A desktop client builds it by calling
 * Initialize with a config file, and a web application class deriving from this one builds it from
 * Ioc.config at Application_Start. Each Initialize replaces the container for every caller.
 * ServerPath works out the data directory on each read and makes sure its company-data and
 * backup-data folders exist.
 */
using System;
using System.Configuration;
using System.IO;
using System.Web;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;

namespace Framework.CommunicationContext
{
    /// <summary>
    /// 服务容器的宿主。客户端启动时以 Initialize 从 Ioc.config 建立容器；
    /// Web 站点的 Global.asax 继承本类，在 Application_Start 中建立同一种容器。
    /// </summary>
    public class DefaultHttpApplication : HttpApplication
    {
        private static IWindsorContainer container;

        public static IWindsorContainer Container
        {
            get { return container; }
        }

        /// <summary>
        /// 服务器的数据目录（db/、company-data、backup-data、log-data）：程序配置 appSettings 的 ServerPath
        /// （相对程序目录），缺省为程序目录。客户端与 Web 站点配置同一目录时，两者看到同一份数据。
        /// </summary>
        public static string ServerPath
        {
            get
            {
                // A missing ServerPath setting combines with an empty string and so gives the base
                // directory itself, and GetFullPath resolves relative parts such as "..".
                string path = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["ServerPath"] ?? ""));
                Directory.CreateDirectory(Path.Combine(path, "company-data"));
                Directory.CreateDirectory(Path.Combine(path, "backup-data"));
                return path;
            }
        }

        /// <summary>
        /// 按 Windsor XML 配置文件建立服务容器。
        /// </summary>
        public static void Initialize(string configFile)
        {
            container = new WindsorContainer(new XmlInterpreter(configFile));
        }

        protected void Application_Start(object sender, EventArgs e)
        {
            Initialize(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ioc.config"));
        }
    }
}
