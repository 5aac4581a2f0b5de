using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.Rails.Gui;
using Ixmetor.Hk.Print;
using Suite.Business.Commands;

namespace Framework.Print
{
  public enum PrintMode { Preview, PreviewDialog, Print, PrintDialog, PrintOptions, Design }

  /// <summary>
  /// Prints a view's data of a print type ("LIST", a bill type): each table as a titled grid of its
  /// columns and rows, continued over pages. Design opens 035's template designer on that data.
  /// </summary>
  public static class PrintService
  {
    static PageSettings pageSettings = new PageSettings();

    public static void Show( PrintMode mode, DataSet data, string type )
    {
      if ( mode == PrintMode.Design ) { Design( data ); return; }
      if ( mode == PrintMode.PrintOptions ) {
        using ( PageSetupDialog dlg = new PageSetupDialog { PageSettings = pageSettings } ) dlg.ShowDialog( WorkbenchSingleton.Workbench );
        return;
      }
      PrintDocument doc = CreateDocument( data, type );
      if ( mode == PrintMode.Preview || mode == PrintMode.PreviewDialog ) {
        // Mono's preview draws each page on a sheet of the paper's own size, whatever Landscape says: it gets the paper turned.
        if ( pageSettings.Landscape && Type.GetType( "Mono.Runtime" ) != null ) {
          PaperSize paper = pageSettings.PaperSize;
          doc.DefaultPageSettings = (PageSettings)pageSettings.Clone();
          doc.DefaultPageSettings.Landscape = false;
          doc.DefaultPageSettings.PaperSize = new PaperSize( paper.PaperName, paper.Height, paper.Width );
        }
        using ( PrintPreviewDialog dlg = new PrintPreviewDialog { Document = doc, Width = 800, Height = 600 } ) {
          PreviewPrint.Wire( dlg, () => CreateDocument( data, type ).Print() );
          dlg.ShowDialog( WorkbenchSingleton.Workbench );
        }
      } else if ( mode == PrintMode.PrintDialog ) {
        using ( PrintDialog dlg = new PrintDialog { Document = doc } )
          if ( dlg.ShowDialog( WorkbenchSingleton.Workbench ) == DialogResult.OK ) doc.Print();
      } else doc.Print();
    }

    /// <summary>The active view hands its print data to Show( PrintMode.Design, ... ); with no view the designer opens empty.</summary>
    public static void Design()
    {
      DefaultView view = ViewContentHelper.GetActivePanel<DefaultView>();
      if ( view != null ) view.Design(); else Design( null );
    }

    /// <summary>The designer's text shapes show the data's values (table 0 the head, table 1 the entries).</summary>
    static void Design( DataSet data )
    {
      PrintTemplateDesign designer = new PrintTemplateDesign { Owner = WorkbenchSingleton.Workbench };
      ( (PrnFormatDesigner)designer.Controls.Find( "prnDesigner", true )[0] ).Items.DataSource = data;
      designer.Show( WorkbenchSingleton.MainForm );
    }

    static PrintDocument CreateDocument( DataSet data, string type )
    {
      PrintDocument doc = new PrintDocument { DocumentName = type, DefaultPageSettings = pageSettings };
      int table = 0, row = -1, band = 0, lines = 1;
      float[] x = null;   // the current table's columns, measured once for all its pages
      string[] heads = null;   // and its captions, broken into lines
      int[] bands = null;   // and its bands of columns that fit the page's width, one below another
      doc.BeginPrint += delegate { table = 0; row = -1; band = 0; x = null; };
      doc.PrintPage += delegate( object s, PrintPageEventArgs e ) {
        // A cell shows whole lines only: what a value wider than its column wraps onto a second line stays off the next row;
        // the captions' row is as tall as the lines its captions wrap onto.
        using ( Font font = new Font( Control.DefaultFont.FontFamily, 9 ) )
        using ( StringFormat cell = new StringFormat( StringFormatFlags.LineLimit ) ) {
          float y = e.MarginBounds.Top, h = font.GetHeight( e.Graphics ) + 2;
          while ( data != null && table < data.Tables.Count ) {
            DataTable t = data.Tables[table];
            x = x ?? GdiText.Columns( t.Columns.Cast<DataColumn>().Select( c => c.Caption ).ToList(), t.Rows.Cast<DataRow>().Select( r => r.ItemArray ), font, e.MarginBounds.Left, e.MarginBounds.Width, out heads, out lines, out bands );
            // A table or band starts on the next page where its captions and a row don't fit below.
            if ( y > e.MarginBounds.Top && y + h * ( lines + 2 ) > e.MarginBounds.Bottom ) { e.HasMorePages = true; return; }
            if ( row < 0 ) { GdiText.DrawString( e.Graphics, t.TableName, font, Brushes.Black, new RectangleF( e.MarginBounds.Left, y, 0, 0 ) ); y += h; row = 0; }
            float shift = x[bands[band]] - e.MarginBounds.Left;
            for ( int c = bands[band]; c < bands[band + 1]; c++ )
              GdiText.DrawString( e.Graphics, heads[c], font, Brushes.Black, new RectangleF( x[c] - shift, y, x[c + 1] - x[c], h * lines ), cell );
            y += h * lines;
            for ( ; row < t.Rows.Count; row++, y += h ) {
              if ( y + h > e.MarginBounds.Bottom ) { e.HasMorePages = true; return; }
              for ( int c = bands[band]; c < bands[band + 1]; c++ )
                GdiText.DrawString( e.Graphics, Convert.ToString( t.Rows[row][c] ), font, Brushes.Black, new RectangleF( x[c] - shift, y, x[c + 1] - x[c], h ), cell );
            }
            if ( ++band < bands.Length - 1 ) row = 0;   // the next band's columns go on below
            else { table++; row = -1; band = 0; x = null; }
            y += h;
          }
        }
      };
      return doc;
    }
  }
}
