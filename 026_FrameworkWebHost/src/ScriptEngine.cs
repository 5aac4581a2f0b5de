using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using System.Text.RegularExpressions;

namespace Framework.WebHost
{
    [ComVisible(true)]
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]     
    public class ScriptEngine
    {    
        WebBrowser _browser;
        public ScriptEngine(WebBrowser browser)
        {
            _browser = browser;
            _browser.ObjectForScripting = this;           
            _browser.ProgressChanged += new WebBrowserProgressChangedEventHandler(_browser_ProgressChanged);            
        }

        internal Uri Url
        {
            set
            {                
                Excute(value);
            }
        }

        void _browser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            WebBrowser browser = sender as WebBrowser;
            System.Diagnostics.Debug.Assert(browser == _browser);
            // Reacts only to file URLs at the exact progress report MaximumProgress 10000,
            // CurrentProgress 100.
            if (browser.Url != null && browser.Url.Scheme == "file" && e.MaximumProgress==10000 && e.CurrentProgress==100)
            {
                string url = browser.Url.LocalPath;
                string d = string.Empty;
                int index = url.IndexOf('?');
                if (index > 0)
                {
                    d = url.Substring(index +1);
                    url = url.Substring(0, index);
                }                
                string file = Path.GetFileName(url);
                if (file.StartsWith("__") && file.EndsWith(".htm"))
                {
                    string action = file.Substring(2, file.Length - 6).ToLower();
                    string dir = Path.GetFileName(Path.GetDirectoryName(url)).ToLower();
                    url=string.Format("rails://localhost/{0}/{1}{2}",dir,action,d);
                    browser.Navigate(url);
                }   
            }            
        }

        string Excute(Uri url)
        {
            string code = url.ToString().Replace(string.Format("{0}://{1}/", "rails", url.Host), string.Empty);
            if (string.IsNullOrEmpty(code)) code = "home/index";            
            return Excute(code,true) as string;
        }

        public object Excute(string code)
        {
            return Excute(code, false);
        }

        object Excute( string code,bool generateFile)
        {
            WebHost host = WebHost.Instance;
            host.CurrentBrowser = _browser;
            // An optional "ns/", then a word, then the rest. For URL requests a lone word is a
            // namespace with action "index" ("home" gives home/index). For script calls it is an
            // action of "helper" ("link_to {...}" gives helper/link_to).
            string pattern = "\\b(?:(\\w+)/)?(\\w+)(.*)";
            Regex reg = new Regex(pattern, RegexOptions.Singleline);
            Match match = reg.Match(code.Trim());
            if (!match.Success) return string.Empty;
            bool flag = match.Groups[1].Success;  //check namespace appeared or not?
            string ns;
            string ctrl;
            if (generateFile)
            {
                ns = flag?match.Groups[1].Value:match.Groups[2].Value;
                ctrl = flag? match.Groups[2].Value:"index";
            }
            else
            {
                ns = flag ? match.Groups[1].Value : "helper";
                ctrl = match.Groups[2].Value;
            }
            string key = ns + '/' + ctrl;            
            IActionRuntime runtime = host.GetActionRuntime(key.ToLower(), ns,ctrl);
            string queryString = match.Groups[3].Value.Trim();
            if (queryString.StartsWith("?"))
            {
                // "?a=1&b=2" becomes "a:1,b:2"; a rest not starting with "?" is passed through
                // trimmed.
                queryString = queryString.TrimStart('?').Replace('=', ':').Replace('&', ',');
            }
            object state = runtime.Run(queryString);
            if (generateFile && state != null)
            {
                // The output file sits in the runtime's directory, and any query is appended after
                // "? " before navigating.
                string url = Path.Combine(runtime.Directory, string.Format("__{0}.htm", ctrl));
                File.WriteAllText(url,state==null?string.Empty:state.ToString(), Encoding.UTF8);
                if (!string.IsNullOrEmpty(queryString))
                {
                    url = url + "? " + queryString;
                }
                _browser.Navigate(url);
            }
            return state;
        }        
    }
}
