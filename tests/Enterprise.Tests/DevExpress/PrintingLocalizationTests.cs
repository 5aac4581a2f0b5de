/*
 * Previews a report whose private pivot grid is set by reflection to a one-row grid, and inspects
 * the preview dialog while it is modal. The Modal callback is armed before Preview and runs
 * against the shown dialog: it checks the caption, the first five toolbar tooltips and the close
 * button. preview.Check() runs after Preview returns. The last assertion confirms that Preview
 * left the printing localizer active.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Localization;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrinting.Localization;
using Enterprise.Tests.BasicDataImport;
using Enterprise.Tests.Database;
using Framework;
using Framework.ClientComponents;
using Framework.Kernel;
using Xunit;

namespace Enterprise.Tests.DevExpress
{
  // Report.Preview() (017) makes 006's printing localizer active, and the pivot grid's preview
  // window shows its caption and toolbar texts from it, out of the client's shipped resources.
  [Collection( "Kernel" )]
  public class PrintingLocalizationTests : IClassFixture<AccountSetTests.AccountSet>
  {
    public PrintingLocalizationTests( AccountSetTests.AccountSet accountSet )
    {
      // The company service connects to the class fixture's account set, which every test in the
      // class shares.
      ServiceRepository.Instance.GetService<ICompanyService>().Connect( accountSet.Number );
    }

    [Fact]
    public void ThePreviewOfAPivotReportShowsThePrintingLocalizersTexts()
    {
      ResourceService.InitializeService( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "data", "resources" ) );
      var report = new Framework.Rails.Gui.Report();
      var grid = new PivotGridControl { DataSource = new[] { new { Name = "A" } } };
      // _pivotGrid is private, so reflection hands the report a grid bound to one anonymous row
      // with Name A.
      typeof( Framework.Rails.Gui.Report ).GetField( "_pivotGrid", BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( report, grid );
      var preview = new Modal<PrintPreviewDialog>( dialog => {
        Assert.Equal( "打印预览", dialog.Text );
        ToolBar bar = dialog.Controls.OfType<ToolBar>().Single();
        // Only the first five buttons are compared, and the third is expected to have an empty
        // tooltip.
        Assert.Equal( new[] { "打印", "缩放", "", "整页", "双页" }, bar.Buttons.Cast<ToolBarButton>().Take( 5 ).Select( b => b.ToolTipText ) );
        Assert.Equal( "关闭预览", bar.Controls.OfType<Button>().Single().Text );
      } );
      report.Preview();
      preview.Check();
      Assert.IsType<DxperienceXtraPrintingLocalization>( PreviewLocalizer.Active );
    }
  }
}
