/*
 * Reads the web server's Web.config to find a socket port, then writes registry values that open
 * TCP port 80 and that port in the domain and standard firewall profiles' globally-open-port
 * lists. Any exception is caught and its full text is stored in Message instead of propagating.
 */
using System;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Globalization;
using Framework.Kernel;

namespace IxmeTor.ConfigWizard.Actions
{
    public class SetFirewall:ActionBase
    {
        /// <summary>
        /// Group 4 is the text inside the last quoted value on the matching line, e.g. for &lt;add
        /// key="ServerSocketPort" value="9000"/&gt; it captures 9000.
        /// </summary>
        private const string PATTERN = @"""ServerSocketPort""(.*)value(.*)=(.*)""(.*)""";
        private const string KEYNAME = "{0}:TCP";
        private const string KEYVALUE = "{0}:TCP:*:Enabled:IxmeTor Socket Port";

        private const string REGISTRY_KEY = @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\{0}\GloballyOpenPorts\List";

        public SetFirewall(Properties properties)
            : base(properties)
        {
            this.Title = "配置 Windows 防火墙";
            this.Id = "SetFirewall";
            this.Message = string.Empty;
        }

        public override void Do()
        {
            try
            {
                string installPath = Properties.Get<string>("defaultWebServerPath",Path.GetFullPath(Path.Combine(FileUtility.RootPath, "webserver")));
                string configPath = Path.GetFullPath(Path.Combine(installPath, "Web.config"));

                string configContent = File.ReadAllText(configPath, Encoding.UTF8);
                // Fallback used when the pattern finds no match or the captured value is blank; a
                // non-blank capture is used untrimmed.
                string portText = "8889";
                Regex re = new Regex(PATTERN,RegexOptions.IgnoreCase);
                Match m = re.Match(configContent);
                if (m.Success && !string.IsNullOrEmpty(m.Groups[4].Value.Trim()))
                {
                    portText = m.Groups[4].Value;
                }

                foreach (string profile in new string[] { "DomainProfile", "StandardProfile" })
                {
                    RegistryKey key;
                    // Opened writable; when a profile's key is absent the result is null, the next
                    // call throws, and the remaining profile is skipped with the exception
                    // recorded in Message.
                    key = Registry.LocalMachine.OpenSubKey(string.Format(CultureInfo.InvariantCulture, REGISTRY_KEY, profile), true);

                    // Opens HTTP port 80 as well as the socket port, in the domain and standard firewall
                    // profiles' open-port lists.
                    key.SetValue("80:TCP", "80:TCP:*:Enabled:Web服务器(HTTP)");

                    // For port 9000 this writes value name "9000:TCP" with data
                    // "9000:TCP:*:Enabled:IxmeTor Socket Port".
                    key.SetValue(string.Format(CultureInfo.InvariantCulture,KEYNAME,portText), string.Format(CultureInfo.InvariantCulture,KEYVALUE,portText));
                }
            }
            catch (Exception ex)
            {
                this.Message = ex.ToString();
            }
        }
    }
}
