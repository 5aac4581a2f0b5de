using System;
using System.Linq;
using System.Windows.Forms;

namespace Framework.Print
{
  /// <summary>
  /// Mono's PrintPreviewDialog leaves the print button of its tool bar undone (no job is made): here that button
  /// runs print. .NET's dialog prints by itself and has no such tool bar. Also compiled into stubs/DevExpress,
  /// whose pivot preview prints the same way.
  /// </summary>
  internal static class PreviewPrint
  {
    public static void Wire( PrintPreviewDialog dialog, Action print )
    {
      foreach ( ToolBar bar in dialog.Controls.OfType<ToolBar>() ) {
        ToolBarButton button = bar.Buttons.Cast<ToolBarButton>().FirstOrDefault( b => b.ToolTipText == "Print" );
        bar.ButtonClick += ( s, e ) => { if ( e.Button == button ) print(); };
      }
    }
  }
}
