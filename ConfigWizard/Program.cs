using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Framework.Kernel;
using IxmeTor.ConfigWizard;

namespace ConfigWizard
{
  public static class Program
  {
    /// <summary>Runs 005's CreateCommand with the command line (none or -I: the wizard; -I -S: silent install; -U: uninstall; -?: usage).</summary>
    [STAThread]
    static void Main( string[] args )
    {
      Application.EnableVisualStyles();
      Application.ThreadException += delegate( object sender, System.Threading.ThreadExceptionEventArgs e ) { MessageService.ShowError( e.Exception ); };
      Start( AppDomain.CurrentDomain.BaseDirectory );
      try {
        new CreateCommand { Owner = args }.Run();
      } catch ( Exception ex ) {
        MessageService.ShowError( ex );
      }
      PropertyService.Save();
    }

    /// <summary>Sets up the services from the program's folder: properties (data/), string resources (data/resources/),
    /// the add-in tree (AddIns/*.addin: the wizard's panels) and the server's install folder (app setting RootPath, which
    /// holds webserver\Ioc.config; relative to the program's folder; empty: the parent of the program's folder).</summary>
    public static void Start( string folder )
    {
      PropertyService.InitializeService( Path.Combine( folder, "data" ), "ConfigWizard" );
      ResourceService.InitializeService( Path.Combine( folder, "data", "resources" ) );
      foreach ( string file in Directory.GetFiles( Path.Combine( folder, "AddIns" ), "*.addin" ) ) AddInTree.Load( file );
      string root = ConfigurationManager.AppSettings["RootPath"];
      if ( !string.IsNullOrEmpty( root ) ) FileUtility.RootPath = Path.GetFullPath( Path.Combine( folder, root ) );
    }
  }
}
