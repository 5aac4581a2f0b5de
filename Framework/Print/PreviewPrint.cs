using System;
using System.Linq;
using System.Windows.Forms;

namespace Framework.Print
{
  /// <summary>
  /// Mono's PrintPreviewDialog leaves the print button of its tool bar undone (no job is made): here that button
  /// runs print. .NET's dialog prints by itself and has no such tool bar. Escape closes the dialog as its close button
  /// does; Mono makes the pages and prints behind a status dialog that keeps the keyboard, so that button takes it back
  /// once they are made or printed. Also compiled into stubs/C1, stubs/DevExpress and stubs/Dundas, whose previews print the same way.
  /// </summary>
  internal static class PreviewPrint
  {
    public static void Wire( PrintPreviewDialog dialog, Action print )
    {
      foreach ( ToolBar bar in dialog.Controls.OfType<ToolBar>() ) {
        ToolBarButton button = bar.Buttons.Cast<ToolBarButton>().FirstOrDefault( b => b.ToolTipText == "Print" );
        Button close = bar.Controls.OfType<Button>().FirstOrDefault();
        bar.ButtonClick += ( s, e ) => { if ( e.Button == button ) { print(); close?.Focus(); } };
        if ( close == null ) continue;
        dialog.CancelButton = close;
        dialog.Document.EndPrint += delegate { if ( dialog.Visible ) dialog.BeginInvoke( (Action)( () => close.Focus() ) ); };
      }
    }
  }
}
