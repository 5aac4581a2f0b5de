using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.Kernel;
using Xunit;

namespace Enterprise.Tests.Kernel
{
  [Collection( "Kernel" )]
  public class ClientStartTests
  {
    [Fact]
    public void MainWindowMenusComeFromTheAddInFileAndRunTheirCommands()
    {
      Form form = Client.Program.Start( AppDomain.CurrentDomain.BaseDirectory );
      IWorkbench bench = WorkbenchSingleton.Workbench;
      Assert.Same( form, bench );
      ToolStripMenuItem file = (ToolStripMenuItem)bench.TopMenu.Items["File"];
      ToolStripItem exit = file.DropDownItems["Exit"];
      Assert.Equal( ResourceService.GetString( "MainWindow.Menu.File.Exit" ), exit.Text );
      // Other tests may have loaded a later add-in file's tool bar (017's record bar) before the start.
      Assert.Contains( bench.ToolBars, bar => bar.Items["Exit"] != null );

      // 001's AuthorizationHelper reads each item's codon from a private field named "codon".
      Codon codon = (Codon)exit.GetType().GetField( "codon", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( exit );
      Assert.Equal( "Framework.Base.Gui.ExitCommand", codon.Properties.Get( "class", "" ) );

      // Every command first passes the filters under /Framework/Workbench/CommandFilters (008 allows all; a test's earlier load of its file doubles it).
      Assert.Equal( new[] { typeof( IxmeTor.LoggerFilter.LoggerFilter ) }, AddInTree.BuildItems( "/Framework/Workbench/CommandFilters", null, true ).Cast<object>().Select( f => f.GetType() ).Distinct() );

      // The start makes 006's localizers active (the printing one is set by Report.Preview).
      Assert.IsType<global::DevExpress.Localization.DxperienceXtraReportsLocalization>( global::DevExpress.XtraReports.Localization.ReportLocalizer.Active );
      Assert.IsType<global::DevExpress.Localization.DxperienceXtraBarsLocalization>( global::DevExpress.XtraBars.Localization.BarLocalizer.Active );
      Assert.IsType<global::DevExpress.Localization.DxperienceXtraChartsLocalization>( global::DevExpress.XtraCharts.Localization.ChartLocalizer.Active );
      Assert.IsType<global::DevExpress.Localization.DxperienceXtraEditorsLocalization>( global::DevExpress.XtraEditors.Controls.Localizer.Active );
      Assert.IsType<global::DevExpress.Localization.DxperienceXtraNavBarLocalization>( global::DevExpress.XtraNavBar.NavBarLocalizer.Active );
      Assert.IsType<global::DevExpress.Localization.DxperienceXtraSchedulerLocalization>( global::DevExpress.XtraScheduler.Localization.SchedulerLocalizer.Active );

      bool closed = false;
      form.FormClosed += delegate { closed = true; };
      form.Show();
      exit.PerformClick();
      Assert.True( closed );
    }
  }
}
