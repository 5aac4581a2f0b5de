using System;
using System.IO;
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.CommunicationContext;
using Framework.Kernel;

namespace Client
{
  public static class Program
  {
    [STAThread]
    static void Main()
    {
      Application.EnableVisualStyles();
      Application.ThreadException += delegate( object sender, System.Threading.ThreadExceptionEventArgs e ) { MessageService.ShowError( e.Exception ); };
      Form workbench = Start( AppDomain.CurrentDomain.BaseDirectory, true );
      if ( workbench != null ) Application.Run( workbench );
      LoginDialog.SignOut();
      PropertyService.Save();
    }

    /// <summary>Sets up the services from the client's folder (data/, data/resources/, AddIns/*.addin, the services of Ioc.config) and builds the main window;
    /// with signIn, the user first signs in to an account set (LoginDialog), and a cancel gives null.</summary>
    public static Form Start( string folder, bool signIn = false )
    {
      PropertyService.InitializeService( Path.Combine( folder, "data" ), "Enterprise" );
      ResourceService.InitializeService( Path.Combine( folder, "data", "resources" ) );
      string[] addIns = Directory.GetFiles( Path.Combine( folder, "AddIns" ), "*.addin" );
      Array.Sort( addIns, StringComparer.Ordinal );   // by name: 000.Enterprise.addin's menus come first
      foreach ( string file in addIns ) AddInTree.Load( file );
      DefaultHttpApplication.Initialize( Path.Combine( folder, "Ioc.config" ) );
      Localize();
      if ( signIn && !LoginDialog.SignIn() ) return null;
      return WorkbenchSingleton.InitializeWorkbench();
    }

    /// <summary>Makes 006's localizers active: they give the suites' texts from the string resources (the printing one is set by Report.Preview).</summary>
    public static void Localize()
    {
      DevExpress.XtraReports.Localization.ReportLocalizer.Active = new DevExpress.Localization.DxperienceXtraReportsLocalization();
      DevExpress.XtraBars.Localization.BarLocalizer.Active = new DevExpress.Localization.DxperienceXtraBarsLocalization();
      DevExpress.XtraCharts.Localization.ChartLocalizer.Active = new DevExpress.Localization.DxperienceXtraChartsLocalization();
      DevExpress.XtraEditors.Controls.Localizer.Active = new DevExpress.Localization.DxperienceXtraEditorsLocalization();
      DevExpress.XtraNavBar.NavBarLocalizer.Active = new DevExpress.Localization.DxperienceXtraNavBarLocalization();
      DevExpress.XtraScheduler.Localization.SchedulerLocalizer.Active = new DevExpress.Localization.DxperienceXtraSchedulerLocalization();
    }
  }
}
