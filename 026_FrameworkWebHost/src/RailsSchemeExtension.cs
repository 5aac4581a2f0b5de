/*
 * Handles the rails scheme for an HTML view pane by routing every navigation to WebHost; the other
 * hooks do nothing.
 */
using Framework.Base.BrowserDisplayBinding;
using System.Windows.Forms;

namespace Framework.WebHost
{
    class RailsSchemeExtension : ISchemeExtension
    {
        #region ISchemeExtension 成员

        public void DocumentCompleted(HtmlViewPane pane, WebBrowserDocumentCompletedEventArgs e)
        {
            
        }

        public void GoHome(HtmlViewPane pane)
        {
            
        }

        public void GoSearch(HtmlViewPane pane)
        {
            
        }

        public void InterceptNavigate(HtmlViewPane pane, WebBrowserNavigatingEventArgs e)
        {
            // The browser's own navigation is cancelled so that only the host handles the URL.
            e.Cancel = true;
            WebHost.Instance.Request(pane.WebBrowser,e.Url);
        }

        #endregion
    }
}
