/*
 * Models one web site with an ID, a description, a physical path and an ip:port:host binding, and
 * builds browser URLs from it. The four-argument constructor splits a colon-separated binding into
 * Ip, Port and Name, and CalculatePath later rebuilds an address from those fields plus a
 * directory name. The static helpers read raw binding strings without needing an instance.
 * MakeWebUrl builds an address from keys in a Properties object and puts the machine's DNS host
 * name in place of localhost.
 */
using System;
using Framework.Kernel;

namespace IxmeTor.ConfigWizard.Helpers
{
    /// <summary>
    /// 网站类。
    /// </summary>
    public class Website
    {
        private string _descr;
        /// <summary>
        /// 获取或设置网站描述。
        /// </summary>
        public string Descr
        {
            get { return _descr; }
            set { _descr = value; }
        }

        private int _id;
        /// <summary>
        /// 获取或设置网站 ID。
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _ip;
        /// <summary>
        /// 获取或设置网站绑定的 IP 地址。
        /// </summary>
        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        private string _name;
        /// <summary>
        /// 获取或设置网站的名称。
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _path;
        /// <summary>
        /// 获取或设置网站的物理路径。
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        private int _port;
        /// <summary>
        /// 获取或设置网站的端口。
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public Website()
        {
        }

        public Website(int id, string path, string descr, string binding)
        {
            _id = id;
            _descr = descr;
            _path = path;
            String[] temp = binding.Split(':');
            _ip = temp[0];
            _port = int.Parse(temp[1]);
            _name = temp[2];
        }

        /// <summary>
        /// 计算出网站绑定以后的路径。
        /// </summary>
        /// <param name="dir">虚拟目录名称。</param>
        /// <returns></returns>
        public string CalculatePath(string dir)
        {
            string url = "http://";
            // Host name wins over IP, and IP wins over localhost, so a binding such as ":80:" with
            // empty parts falls through to localhost.
            if (this._name != null && !string.IsNullOrEmpty(this._name))
            {
                url += this._name;
            }
            else if (_ip != null && !string.IsNullOrEmpty(_ip))
            {
                url += _ip;
            }
            else
            {
                url += "localhost";
            }

            // Port is left out when it is 80 or not positive; 0 is what the parameterless
            // constructor leaves.
            if (_port > 0 && _port != 80)
            {
                url += ":" + _port;
            }

            url += "/";

            if (dir.Length > 0)
            {
                url += dir + "/";
            }

            return url;
        }

        /// <summary>
        /// 从网站绑定中获取端口。
        /// </summary>
        /// <param name="binding">网站绑定。</param>
        /// <returns></returns>
        public static int GetPortFromBinding(string binding)
        {
            int start = binding.IndexOf(':') + 1;
            int length = binding.IndexOf(':', start);

            string temp = binding.Substring(start, length - start);
            return int.Parse(temp);
        }

        /// <summary>
        /// 从网站绑定中获取主机头名。
        /// </summary>
        /// <param name="binding">网站绑定。</param>
        /// <returns></returns>
        public static string GetNameFromBinding(string binding)
        {
            int start = binding.IndexOf(':') + 1;
            // Returns everything after the second colon: ":80:shop" gives "shop". With only one
            // colon, the search returns -1, the offset becomes 0, and the whole binding comes
            // back.
            int length = binding.IndexOf(':', start) + 1;

            string temp = binding.Substring(length, binding.Length - length);
            return temp;
        }

        /// <summary>
        /// 重写 Object 类 ToString 方法。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the description as is, so a site without one shows as null.
            return Descr;
        }

        #region 静态方法

        /// <summary>
        /// 调用此方法创建 Web 站点访问路径。
        /// </summary>
        /// <param name="properties">安装配置属性。</param>
        public static string MakeWebUrl(Properties properties)
        {
            string url = string.Empty;
            string port = string.Empty;
            // Port is added to a new site's address; a virtual directory's address never carries it.
            if (properties.Get<int>("Port", 80) != 80)
                port = ":" + properties.Get<int>("Port", 80).ToString();

            if (string.IsNullOrEmpty(properties.Get<string>("HostHead", string.Empty)))
            {
                url = !String.IsNullOrEmpty(properties.Get<string>("WebSiteName", string.Empty)) ? "http://localhost" + port + "/" : "http://localhost/" + properties.Get<string>("VirtualDirectoryName", "webserver");
            }
            else
            {
                // With a host header and a WebSiteName, the header replaces localhost. Without a
                // WebSiteName, the same localhost virtual directory form is used as above.
                url = !String.IsNullOrEmpty(properties.Get<string>("WebSiteName", string.Empty)) ? "http://" + properties.Get<string>("HostHead", "localhost") + port + "/" : "http://localhost/" + properties.Get<string>("VirtualDirectoryName", "webserver");
            }

            return url.Replace("http://localhost", string.Format("http://{0}", System.Net.Dns.GetHostName()));
        }

        #endregion
    }
}
