/*
 * Checks that each DevExpress suite's active localizer answers with the shipped Chinese texts once
 * the resource service points at the data/resources folder under the test output and the client's
 * Localize has run. The constructor repeats that setup before every fact, so each one sees the
 * same active localizers whatever ran before it in the shared Kernel collection. Most facts
 * compare a few ids against their expected text. The last walks every id of every suite's enum and
 * collects any text that still starts with the resource-key prefix as missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Localization;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraCharts.Localization;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraNavBar;
using DevExpress.XtraPrinting.Localization;
using DevExpress.XtraReports.Localization;
using DevExpress.XtraReports.UI;
using DevExpress.XtraScheduler.Localization;
using Framework.Kernel;
using Xunit;

namespace Enterprise.Tests.DevExpress
{
  // The localizers the client's start makes active (Client.Program.Localize) give the suites'
  // texts from the shipped resources (data/resources/006.txt), each id its own key's text.
  [Collection( "Kernel" )]
  public class LocalizationTests
  {
    public LocalizationTests()
    {
      // The service is initialized before Localize is called. xUnit builds a new instance for
      // every fact, so both steps run before each test.
      ResourceService.InitializeService( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "data", "resources" ) );
      Client.Program.Localize();
    }

    [Fact]
    public void ReportDesignerTextsAndPropertyCategoriesComeFromTheReportsLocalizer()
    {
      Assert.Equal( "报表设计器", ReportLocalizer.GetString( ReportStringId.UD_FormCaption ) );
      // 007's page-info control names its categories by id; the property grid shows the localized one.
      Assert.Equal( "行为", TypeDescriptor.GetProperties( typeof( XRPageInfo ) )["PageInfo"].Category );
      // The ids around the arrow width each read their own key.
      Assert.Equal( new[] { "符号错误", "箭头高度", "箭头宽度", "背景色", "区" },
        new[] { ReportStringId.FSForm_Msg_BadSymbol, ReportStringId.STag_Name_ArrowHeight, ReportStringId.STag_Name_ArrowWidth, ReportStringId.STag_Name_BackColor, ReportStringId.STag_Name_Bands }
          .Select( ReportLocalizer.GetString ) );
    }

    [Fact]
    public void BarTextsAndTheCustomizationPageComeFromTheBarsLocalizer()
    {
      Assert.Equal( "自定义 {0}", BarLocalizer.GetString( BarString.NewToolbarCustomNameFormat ) );
      // CreateCustomizationControl is non-public, so it is called by reflection on the active bar
      // localizer. The control it builds is only read, never shown.
      object page = typeof( BarLocalizer ).GetMethod( "CreateCustomizationControl", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( BarLocalizer.Active, null );
      // tpToolbars is a private TabPage of that control. Its Text shows the localizer filled the
      // page's caption, with &T marking the mnemonic.
      Assert.Equal( "工具栏(&T)", ( (TabPage)page.GetType().GetField( "tpToolbars", BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( page ) ).Text );
    }

    [Fact]
    public void ChartTextsComeFromTheChartsLocalizer()
    {
      Assert.Equal( "图表标题", ChartLocalizer.GetString( ChartStringId.DefaultChartTitle ) );
    }

    [Fact]
    public void EditorTextsAndMessageBoxButtonsEachComeFromTheirOwnKey()
    {
      // Every text goes through string.Format with 3 and 9. Texts without placeholders pass
      // through unchanged, and the navigator's format becomes 第 3 条，共 9 条, so one sequence checks
      // both kinds.
      Assert.Equal( new[] { "退格", "确定", "取消", "是(&Y)", "否(&N)", "第 3 条，共 9 条" },
        new[] { StringId.CalcButtonBack, StringId.XtraMessageBoxOkButtonText, StringId.XtraMessageBoxCancelButtonText, StringId.XtraMessageBoxYesButtonText,
          StringId.XtraMessageBoxNoButtonText, StringId.NavigatorTextStringFormat }.Select( id => string.Format( Localizer.GetString( id ), 3, 9 ) ) );
    }

    [Fact]
    public void NavBarTextsComeFromTheNavBarLocalizer()
    {
      Assert.Equal( "配置按钮", NavBarLocalizer.GetString( NavBarStringId.NavPaneChevronHint ) );
    }

    [Fact]
    public void SchedulerTextsComeFromTheSchedulerLocalizer()
    {
      Assert.Equal( "月日历", SchedulerLocalizer.GetString( SchedulerStringId.ViewDisplayName_Month ) );
    }

    [Fact]
    public void EveryKeyTheLocalizersReadIsShipped()
    {
      // The printing localization is a fresh instance here; the other suites use their Active
      // localizer.
      string[] missing = Texts<PreviewStringId>( new DxperienceXtraPrintingLocalization().GetLocalizedString )
        .Concat( Texts<ReportStringId>( ReportLocalizer.Active.GetLocalizedString ) )
        .Concat( Texts<BarString>( BarLocalizer.Active.GetLocalizedString ) )
        .Concat( Texts<ChartStringId>( ChartLocalizer.Active.GetLocalizedString ) )
        .Concat( Texts<StringId>( Localizer.Active.GetLocalizedString ) )
        .Concat( Texts<NavBarStringId>( NavBarLocalizer.Active.GetLocalizedString ) )
        .Concat( Texts<SchedulerStringId>( SchedulerLocalizer.Active.GetLocalizedString ) )
        .Where( text => text.StartsWith( "IxmeTor.Print.DevExpress." ) ).ToArray();
      // Every unshipped key across all seven suites shows up in the one failure message.
      Assert.Empty( missing );
    }

    /// <summary>
    /// Enum.GetValues lists every declared value of T, so ids added to a suite's enum are covered
    /// without changing the test.
    /// </summary>
    static IEnumerable<string> Texts<T>( Func<T, string> text ) => Enum.GetValues( typeof( T ) ).Cast<T>().Select( text );
  }
}
