/*
 * Builds HTML links and buttons and renders content for script-called helper actions. Each action
 * reads its settings through Properties and formats attributes with GetText. Target URLs come from
 * GetUrl, and "controller/action" fragments in before, after and condition become
 * window.external.Excute calls via WrapDesktopFunction. link_to and button_to navigate the page,
 * the _desktop variants call the host through window.external.Excute, and render returns the
 * output of a WebHost request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Nii.JSON;

namespace Framework.WebHost
{
    [Controller("helper")]
    class Helper : ControllerBase
    {
        [Action("link_to")]
        public string LinkTo()
        {
            // Reading Properties here matters, since the stack walk locates this method by its
            // Action attribute.
            IDictionary properties = Properties;
            string text = GetText(properties, "text");
            string id = GetText(properties, "id", "id=\"{0}\"");
            string cls = GetText(properties, "class", "class=\"{0}\"");
            string url = GetUrl(properties, true,true );
            string before = WrapDesktopFunction(GetUrl(properties, "before", false, true));
            string after = WrapDesktopFunction(GetUrl(properties, "after", false, true));
            string condition = WrapDesktopFunction(GetText(properties, "condition", "if({0})"));
            string confirm = GetText(properties, "confirm", "if(confirm('{0}')) ");
            // Popup applies only when stored as a real bool; a string "true" is ignored.
            bool popup = properties["popup"] is bool && (bool)properties["popup"];
            string content = string.Empty;
            // The doubled braces emit literal braces around the onclick block, and empty optional
            // parts leave harmless semicolons.
            if (popup) content = "<a href=\"javascript:void(0)\" {0} {1} onclick=\"{2}{3}{{ {4};window.open('{5}');{6}; }}\">{7}</a>";
            else content = "<a href=\"javascript:void(0)\" {0} {1} onclick=\"{2}{3}{{ {4};window.location='{5}';{6}; }}\">{7}</a>";
            return string.Format(content,id,cls,condition,confirm,before,url , after,text );
        }
        [Action("button_to")]
        public string ButtonTo()
        {
            IDictionary properties = Properties;
            string text = GetText(properties, "text", "value=\"{0}\"");
            string id = GetText(properties, "id", "id=\"{0}\"");
            string cls = GetText(properties, "class", "class=\"{0}\"");
            string url = GetUrl(properties, true, true);
            string before = WrapDesktopFunction(GetUrl(properties, "before", false, true));
            string after = WrapDesktopFunction(GetUrl(properties, "after", false, true));
            string condition = WrapDesktopFunction(GetText(properties, "condition", "if({0})"));
            string confirm = GetText(properties, "confirm", "if(confirm('{0}')) ");
            bool popup = properties["popup"] is bool && (bool)properties["popup"];
            string content = string.Empty;
            if (popup) content = "<input type=\"button\" {0} {1} {2} onclick=\"{3}{4}{{ {5};window.open('{6}');{7}; }}\" />";
            else content = "<input type=\"button\" {0} {1} {2} onclick=\"{3}{4}{{ {5};window.location='{6}';{7}; }}\" />";
            return string.Format(content, id, cls,text, condition, confirm, before, url, after);
        }
        [Action("link_to_desktop")]
        public string LinkToDesktop()
        {
            IDictionary properties = Properties;
            string text = GetText(properties, "text");
            string id = GetText(properties, "id", "id=\"{0}\"");
            string cls = GetText(properties, "class", "class=\"{0}\"");
            string before = WrapDesktopFunction(GetUrl(properties, "before", false, true));            
            string after = WrapDesktopFunction(GetUrl(properties, "after", false, true));
            string condition = WrapDesktopFunction(GetText(properties, "condition", "if({0})"));
            // When set, the return value of the Excute call is assigned to that element's
            // innerHTML.
            string update = GetText(properties, "update", "document.getElementById('{0}').innerHTML=");           
            // No scheme is added because the URL is passed to Excute as code, not navigated to.
            string url = GetUrl(properties, false,true );
            string confirm = GetText(properties, "confirm", "if(confirm('{0}'))");
            string content = "<a href=\"javascript:void(0)\" {0} {1} onclick=\"{2}{3}{{ {4};{5}window.external.Excute('{6}');{7}; }}\">{8}</a>";
            return string.Format(content, id, cls, condition, confirm, before,update, url, after, text);
        }
        [Action("button_to_desktop")]
        public string ButtonToDesktop()
        {
            IDictionary properties = Properties;
            string text = GetText(properties, "text", "value=\"{0}\"");
            string id = GetText(properties, "id", "id=\"{0}\"");
            string cls = GetText(properties, "class", "class=\"{0}\"");
            string update = GetText(properties, "update", "document.getElementById('{0}').innerHTML=");
            string url = GetUrl(properties, false, true);
            string confirm = GetText(properties, "confirm", "if(confirm('{0}'))");
            string before = WrapDesktopFunction(GetUrl(properties, "before", false, true));            
            string after = WrapDesktopFunction(GetUrl(properties, "after", false, true));
            string condition = WrapDesktopFunction(GetText(properties, "condition", "if({0})"));
            string content = "<input type=\"button\" {0} {1} {2} onclick=\"{3}{4}{{ {5};{6}window.external.Excute('{7}');{8}; }}\" />";
            return string.Format(content, id, cls, text, condition, confirm, before,update, url, after);
        }

        [Action("render")]
        public string Render()
        {
            IDictionary properties = Properties;
            // The raw URL, without scheme or quote escaping, goes straight to the host request.
            string url = GetUrl(properties, false, false);           
            return WebHost.Instance.Request(url);
        }

        /// <summary>
        /// Missing or non-string values give an empty string, so the attribute vanishes. Otherwise
        /// double quotes become &amp;quot;, and single quotes are backslash-escaped only when the
        /// format itself contains one. Example: O'Neil with the confirm format gives
        /// "if(confirm('O\'Neil')) ".
        /// </summary>
        string GetText(IDictionary dictionary, string key, string format)
        {
            string text =  dictionary[key] as string;
            if (text == null) text = string.Empty;
            else
            {
                text = text.Replace("\"", "&quot;");
                text=format.IndexOf("'")>=0?text.Replace("'","\\'"):text; 
                text = string.Format(format, text);
            }
            return text;
        }
        string GetText(IDictionary dictionary, string key)
        {
            return GetText(dictionary, key, "{0}");
        }
        string GetUrl(IDictionary dictionary,bool addScheme, bool formatQuotes)
        {
            return GetUrl(dictionary, "url", addScheme, formatQuotes);
        }
        string GetUrl(IDictionary dictionary, string key,bool addScheme,bool formatQuotes)
        {
            string url;
            // An object value becomes "controller/action " followed by its remaining members
            // without outer braces or line breaks; controller and action are removed from that
            // stored object itself.
            if (dictionary[key] is JSONObject)
            {
                JSONObject obj = dictionary[key] as JSONObject;
                string controller = obj.optString("controller");
                string action = obj.optString("action");
                obj.remove("controller");
                obj.remove("action");
                string json_value = obj.ToString().Trim();
                string json = json_value.TrimStart('{').TrimEnd('}').Replace("\n", string.Empty).Replace("\r", string.Empty);
                url = string.Format("{0}/{1} {2}", controller, action, json);
            }
            else url = dictionary[key] as string;
            url = url == null ? string.Empty : url;
            url = formatQuotes ? url.Replace("'", "\\'").Replace("\"", "&quot;") : url;
            return addScheme ? AddScheme(url) : url;
        }
        string AddScheme(string url)
        {
            return Uri.IsWellFormedUriString(url, UriKind.Absolute) ? url : "rails://localhost/" + url;
        }

        string WrapDesktopFunction(string code)
        {
            if (string.IsNullOrEmpty(code)) return string.Empty;
            // Every "word/word" fragment, whose second part may include ?, & and =, is wrapped;
            // "home/save?id=1" becomes "window.external.Excute('home/save?id=1')".
            string pattern = "\\w+/[\\w?&=]+";
            string result = System.Text.RegularExpressions.Regex.Replace(code, pattern, match =>
            {
                return string.Format("window.external.Excute('{0}')", match.Value);
            });
            return result;
        }  
    }
}
