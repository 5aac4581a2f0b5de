using System;
using System.IO;
using System.Windows.Forms;
using Framework.Base.Gui;

namespace Framework.Base.BrowserDisplayBinding
{
  /// <summary>A workbench view showing a web page (or a rails:// page of the web host) in an HtmlViewPane.</summary>
  public class BrowserPane : AbstractViewContent
  {
    readonly HtmlViewPane pane = new HtmlViewPane();

    public BrowserPane( Uri url )
    {
      string name = Path.GetFileName( url.LocalPath );
      TitleName = name.Length > 0 ? name : url.ToString();
      pane.WebBrowser.DocumentTitleChanged += delegate { if ( pane.WebBrowser.DocumentTitle.Length > 0 ) TitleName = pane.WebBrowser.DocumentTitle; };
      pane.Navigate( url );
    }

    public HtmlViewPane HtmlViewPane { get { return pane; } }

    public override Control Control { get { return pane; } }
  }
}
