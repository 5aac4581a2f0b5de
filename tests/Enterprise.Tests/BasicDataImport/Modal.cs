using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Xml;
using Framework.Kernel;
using Xunit;

namespace Enterprise.Tests.BasicDataImport
{
  /// <summary>Drives a modal dialog: the first shown form of type T is handed to the action inside the
  /// dialog's own message loop, then closed. Check() rethrows what the action threw.</summary>
  public sealed class Modal<T> where T : Form
  {
    Exception error;
    bool shown;

    public Modal( Action<T> act )
    {
      EventHandler idle = null;
      idle = delegate {
        T form = Application.OpenForms.OfType<T>().FirstOrDefault( f => f.Visible );
        if ( form == null ) return;
        Application.Idle -= idle;
        shown = true;
        try { act( form ); } catch ( Exception e ) { error = e; }
        if ( form.Visible ) form.Close();
      };
      Application.Idle += idle;
    }

    public void Check()
    {
      if ( error != null ) ExceptionDispatchInfo.Capture( error ).Throw();
      Assert.True( shown, typeof( T ).Name + " was not shown" );
    }
  }

  public static class Ui
  {
    /// <summary>The menu item the client's start builds for a codon of one of its add-in files (AddIns/*.addin), found
    /// by its path and id without adding the file to the add-in tree again.</summary>
    public static ToolStripItem MenuItem( string addIn, string path, string id )
    {
      var file = new XmlDocument();
      file.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", addIn ) );
      foreach ( XmlElement e in file.SelectNodes( "//*[@id='" + id + "']" ) ) {
        string at = ( (XmlElement)e.SelectSingleNode( "ancestor::Path" ) ).GetAttribute( "name" );
        foreach ( XmlElement parent in e.SelectNodes( "ancestor::*[@id]" ) ) at += "/" + parent.GetAttribute( "id" );
        if ( at == path ) return new MenuCommand( new Codon( at, e ), null );
      }
      throw new ArgumentException( path + "/" + id + " is not in " + addIn );
    }

    /// <summary>The client's main window for admin signed in to the account set, with the add-in files { path, file } it
    /// needs loaded, each unless its path is in the tree already.</summary>
    public static Form Bench( string accountSet, params string[][] addIns )
    {
      Assert.Null( Client.LoginDialog.SignIn( accountSet, "admin", "admin" ) );
      foreach ( string[] file in addIns )
        if ( AddInTree.GetTreeNode( file[0], false ) == null ) AddInTree.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", file[1] ) );
      // a client's start has no filter dialog's last conditions (they are kept for the process)
      ( (System.Collections.IDictionary)typeof( Framework.Filter.FilterDialog ).GetField( "lastResults", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).GetValue( null ) ).Clear();
      Form bench = Framework.Base.Gui.WorkbenchSingleton.InitializeWorkbench();
      bench.Show();
      return bench;
    }

    /// <summary>Runs act, answering each message box it shows (Mono's MessageBoxForm, its text in msgbox_text) with answer,
    /// which also closes a box of OK alone; their texts.</summary>
    public static string[] Boxes( Action act, DialogResult answer = DialogResult.Yes )
    {
      var texts = new System.Collections.Generic.List<string>();
      EventHandler idle = delegate {
        foreach ( Form box in Application.OpenForms.Cast<Form>().Where( f => f.Visible && f.GetType().Name == "MessageBoxForm" ).ToList() ) {
          texts.Add( (string)box.GetType().GetField( "msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).GetValue( box ) );
          box.DialogResult = answer;
        }
      };
      Application.Idle += idle;
      try { act(); } finally { Application.Idle -= idle; }
      return texts.ToArray();
    }

    /// <summary>The control of the main window's active view.</summary>
    public static Control Active => Framework.Base.Gui.WorkbenchSingleton.Workbench.ActiveWorkbenchWindow.ActiveViewContent.Control;

    /// <summary>The main window's status bar text.</summary>
    public static string Status => Framework.Base.Gui.WorkbenchSingleton.MainForm.Controls.OfType<StatusStrip>().Single().Items.Cast<ToolStripItem>().First().Text;

    /// <summary>A tool-bar item of a view, or an item of a split button's drop-down.</summary>
    public static ToolStripItem Item( Control view, string name ) => view.Controls.OfType<ToolStrip>().SelectMany( s => s.Items.Cast<ToolStripItem>() )
      .SelectMany( i => new[] { i }.Concat( ( i as ToolStripDropDownItem )?.DropDownItems.Cast<ToolStripItem>() ?? new ToolStripItem[0] ) ).Single( i => i.Name == name );

    /// <summary>Clicks a tool-bar item of a view.</summary>
    public static void Click( Control view, string name ) => Item( view, name ).PerformClick();

    /// <summary>Closes the main window and the windows it owns, a changed card's edits dropped (否).</summary>
    public static void Close( Form bench )
    {
      foreach ( Form form in Application.OpenForms.Cast<Form>().Where( f => f.Owner == bench ).ToList() ) form.Close();
      Boxes( bench.Close, DialogResult.No );
    }

    /// <summary>The control of that name on the form or its children.</summary>
    public static T Find<T>( Control parent, string name ) where T : Control => (T)parent.Controls.Find( name, true ).Single();
  }

  /// <summary>SQL on the signed-in account set, as the tests of its bills and master data set up and read their rows.</summary>
  public static class Db
  {
    public static void Exec( string sql ) => Framework.ActiveRecord.ActiveRecordset.ExecuteNonQuery( sql );

    public static int Scalar( string sql ) => Convert.ToInt32( Framework.ActiveRecord.ActiveRecordset.ExecuteScalar( sql ) );

    /// <summary>Each row of the query as its values joined by "|".</summary>
    public static string[] Rows( string sql ) => Framework.ActiveRecord.ActiveRecordset.ExecuteDataSet( sql ).Tables[0].Rows.Cast<DataRow>().Select( r => string.Join( "|", r.ItemArray ) ).ToArray();

    /// <summary>Today's year and month as the current period (checking refuses bills of other periods).</summary>
    public static void TodaysPeriod()
    {
      Exec( "UPDATE config SET val = '" + DateTime.Today.Year + "' WHERE name = 'Period.CurrentYear'" );
      Exec( "UPDATE config SET val = '" + DateTime.Today.Month + "' WHERE name = 'Period.CurrentPeriod'" );
    }
  }
}
