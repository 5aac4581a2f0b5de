using System;
using Framework.Kernel;
using IxmeTor.ConfigWizard.Helpers;

namespace IxmeTor.ConfigWizard.Actions
{
    /// <summary>
    /// 安装网站：新建站点（WebSiteName、Port、HostHead），或在已有站点 WebSiteId 上建虚拟目录
    /// VirtualDirectoryName（为空时装到站点根目录），指向 defaultWebServerPath。
    /// 装好的内容记入 PropertyService 的 "Properties.Config"，供下次运行与反安装（-U）取用。
    /// </summary>
    public class WebsiteInstall : ActionBase
    {
        public WebsiteInstall(Framework.Kernel.Properties properties) : base(properties)
        {
            this.Title = "安装网站";
            this.Id = "WebsiteInstall";
            this.Message = string.Empty;
        }

        /// <summary>A new site needs a name; without one the directory goes onto the site WebSiteId.</summary>
        private bool NewSite
        {
            get { return this.Properties.Get("InstallWebSite", true) && !string.IsNullOrEmpty(this.Properties.Get("WebSiteName", string.Empty)); }
        }

        public override void Do()
        {
            string path = this.Properties.Get("defaultWebServerPath", string.Empty);
            string version = this.Properties.Get("FrameworkVersion", "2.0");
            int id = this.Properties.Get("WebSiteId", 1);
            string directory = this.Properties.Get("VirtualDirectoryName", string.Empty);

            if (NewSite)
            {
                Website website = IisConfig.CreateWebSite(this.Properties.Get("WebSiteName", string.Empty), path,
                    this.Properties.Get("Port", 80), this.Properties.Get("HostHead", string.Empty), true, version);
                // CreateWebSite has shown its error already; the step still counts as failed.
                if (website == null)
                    throw new Exception("创建网站失败");
                id = website.Id;
                this.Properties.Set("WebSiteId", id);
            }
            else if (string.IsNullOrEmpty(directory))
                IisConfig.CreateRoot(id, path, version);
            else
                IisConfig.CreateVirtualRoot(id, directory, path, version);

            Framework.Kernel.Properties config = PropertyService.Get("Properties.Config", new Framework.Kernel.Properties());
            config.Set("InstallWebSite", NewSite);
            config.Set("WebSiteId", id);
            config.Set("WebSiteName", NewSite ? this.Properties.Get("WebSiteName", string.Empty) : directory);
        }

        /// <summary>Deletes the site installed as WebSiteId, or only its virtual directory; with no
        /// install recorded in "Properties.Config" there is nothing to undo.</summary>
        public override void Undo()
        {
            if (!PropertyService.Get("Properties.Config", new Framework.Kernel.Properties()).Contains("WebSiteId"))
                return;
            int id = this.Properties.Get("WebSiteId", 1);
            if (this.Properties.Get("InstallWebSite", true))
                IisConfig.DeleteRoot(id);
            else
                IisConfig.DeleteVirtualRoot(id, this.Properties.Get("VirtualDirectoryName", string.Empty));
        }
    }
}
