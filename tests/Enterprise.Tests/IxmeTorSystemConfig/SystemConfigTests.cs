/*
 * Opens the options dialog from the workbench's File menu and drives its 034 pages. Options
 * registers an action with Modal<T> before clicking the menu item, hands it the dialog's page
 * tree, and presses OK so the edits are saved. Page selects the tree node whose Tag is the wanted
 * panel type, and the tests edit that page's C1FlexGrid or its named controls. The stored results
 * are then checked through IConfigService or ActiveRecordset. The second Setting overload inserts
 * config rows so that one test can see the editor each style type gets.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using Framework;
using Framework.ActiveRecord;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Kernel;
using IxmeTor.SystemConfig;
using Enterprise.Tests.BasicDataImport;
using Xunit;

namespace Enterprise.Tests.IxmeTorSystemConfig
{
  // 034: File > 系统参数 opens the options dialog (017's SystemOptionsCommand) with 034's pages.
  [Collection( "Kernel" )]
  public class SystemConfigTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public SystemConfigTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Dialogs/ConfigDialog", "034.addin" } );
    }

    public void Dispose() { bench.Close(); }

    /// <summary>
    /// Reads a stored setting as a string through the config service.
    /// </summary>
    static string Setting( string name ) => ServiceRepository.Instance.GetService<IConfigService>().Get( name );

    /// <summary>
    /// Inserts a config row with an empty value and the name as its caption. IsComboList is set
    /// only for comboList, whose description carries the list items, as "甲|乙" below.
    /// </summary>
    static void Setting( string name, string category, string styleType, string description = null )
    {
      var configs = new ActiveRecordset( "config" );
      DataRow row = configs.New();
      row["name"] = name; row["val"] = ""; row["caption"] = name; row["category"] = category; row["styleType"] = styleType;
      row["IsComboList"] = styleType == "comboList"; row["description"] = description;
      configs.Add( row );
      configs.Save();
    }

    /// <summary>Opens the options dialog from the menu, runs act on it and presses OK.</summary>
    static void Options( Action<TreeView> act )
    {
      // The action has to be registered before the menu click, because the dialog opens modally.
      // The concrete type must be ConfigOptions even though it is handled as TreeViewOptions.
      var dialog = new Modal<TreeViewOptions>( d => {
        Assert.Equal( "ConfigOptions", d.GetType().Name );
        act( d.Controls.OfType<TreeView>().Single() );
        // OK, rather than closing the dialog, is what makes the pages save their values.
        d.AcceptButton.PerformClick();
      } );
      ( (ToolStripMenuItem)WorkbenchSingleton.Workbench.TopMenu.Items["File"] ).DropDownItems["SystemOptions"].PerformClick();
      dialog.Check();
    }

    static T Page<T>( TreeView pages ) where T : Control
    {
      // Single requires exactly one page node per panel type.
      TreeNode node = pages.Nodes.Cast<TreeNode>().Single( n => n.Tag is T );
      pages.SelectedNode = node;
      return (T)node.Tag;
    }

    /// <summary>
    /// Each page holds exactly one grid.
    /// </summary>
    static C1FlexGrid Grid( Control page ) => page.Controls.OfType<C1FlexGrid>().Single();

    [Fact]
    public void TheCategoryPagesListTheirSettingsAndOkSavesTheEditedValues()
    {
      // Values are captured inside the action and checked only after the dialog has closed.
      string[] stock = null;
      string purchaseList = null;
      Options( pages => {
        C1FlexGrid grid = Grid( Page<StockOptionPanel>( pages ) );
        // In the stock grid, row 1 holds the number in column 0, the caption in column 1 and the
        // value in column 2. All three are read as strings before the edit.
        stock = new[] { grid[1, 0], grid[1, 1], grid[1, 2] }.Select( Convert.ToString ).ToArray();
        grid[1, 2] = true;
        grid = Grid( Page<PurchaseOptionPanel>( pages ) );
        // Each setting's cell style is named after the setting, so its combo list is found under
        // that name.
        purchaseList = grid.Styles["Purchase.POPriceSource"].ComboList;
        grid[1, 2] = "供应商报价";
      } );
      Assert.Equal( new[] { "1", "允许负库存", "False" }, stock );
      Assert.Equal( "物料基本资料|供应商报价", purchaseList );
      Assert.Equal( "True", Setting( "Stock.UndownStock" ) );
      Assert.Equal( "供应商报价", Setting( "Purchase.POPriceSource" ) );
      // The sale price source was not edited and keeps its value, which shows that only the
      // changed settings were written.
      Assert.Equal( "物料基本资料", Setting( "Sale.SOPriceSource" ) );
    }

    // The settings the bills and lists read (save and new, stock in the header, over-picking, rows per page) are on their pages.
    [Fact]
    public void TheSettingsTheBillsAndListsReadAreOnTheirCategoryPages()
    {
      string[] bill = null, other = null;
      Options( pages => {
        bill = Captions( Grid( Page<BillOptionPanel>( pages ) ) );
        other = Captions( Grid( Page<OtherOptionPanel>( pages ) ) );
        C1FlexGrid stock = Grid( Page<StockOptionPanel>( pages ) );
        // The row is found by its caption so it does not depend on where the setting sits on the
        // page. Column 2 is the value.
        stock[Array.IndexOf( Captions( stock ), "允许超额领料" ), 2] = true;
      } );
      // The header row gives a null caption, which is filtered out.
      Assert.Equal( new[] { "保存后新增", "表头选择仓库" }, bill.Where( c => c != null ).ToArray() );
      Assert.Contains( "单据列表每页行数", other );
      Assert.Equal( "True", Setting( "Stock.AllowOverPickItem" ) );
    }

    /// <summary>
    /// Row 0 maps to null so the array indices match the grid's row numbers.
    /// </summary>
    static string[] Captions( C1FlexGrid grid ) => Enumerable.Range( 0, grid.Rows.Count ).Select( r => r == 0 ? null : Convert.ToString( grid[r, 1] ) ).ToArray();

    [Fact]
    public void TheDistributionPageSwitchesAutomaticEntry()
    {
      // Find searches nested controls for the check box by its name.
      Options( pages => Page<DistributionOptionPanel>( pages ).Controls.Find( "checkBoxSAutoEntry", true ).OfType<CheckBox>().Single().Checked = true );
      Assert.Equal( "True", Setting( "Distribution.SAutoEntry" ) );
      bool[] shown = null;
      // Reopening the dialog shows that the saved state is loaded back: P unchecked, S checked.
      Options( pages => shown = new[] { "checkBoxPAutoEntry", "checkBoxSAutoEntry" }.Select( n => Page<DistributionOptionPanel>( pages ).Controls.Find( n, true ).OfType<CheckBox>().Single().Checked ).ToArray() );
      Assert.Equal( new[] { false, true }, shown );
    }

    [Fact]
    public void TheCalendarPageAddsTheMonthsOfANewYearAndSavesTheStartPeriod()
    {
      string[] periods = null;
      Options( pages => {
        var page = Page<PeriodOptionPanel>( pages );
        // The period form also opens modally from the page button, so its action is registered
        // before the click, as in Options.
        var form = new Modal<SetPeriodForm>( f => {
          NumericUpDown[] boxes = f.Controls.OfType<NumericUpDown>().ToArray();
          // The first box is the year and the second the number of periods.
          boxes[0].Value = 2031;
          boxes[1].Value = 3;
          f.AcceptButton.PerformClick();
        } );
        ( (Button)page.Controls.Find( "buttonSetPeriod", true ).Single() ).PerformClick();
        form.Check();
        periods = ( (DataGridView)page.Controls.Find( "dataGridViewPeriod", true ).Single() ).Rows.Cast<DataGridViewRow>()
          .Where( r => !r.IsNewRow ).Select( r => r.Cells["dataGridViewTextBoxColumnPeriod"].Value + ":" + ( (DateTime)r.Cells["dataGridViewTextBoxColumnEndOn"].Value ).ToString( "MM-dd" ) ).ToArray();
        ( (NumericUpDown)page.Controls.Find( "numericUpDownStartPeriod", true ).Single() ).Value = 2;
      } );
      // Three periods, each ending at its month's end. February ends on the 28th because that year
      // is not a leap year.
      Assert.Equal( new[] { "1:01-31", "2:02-28", "3:03-31" }, periods );
      // The start year comes from the newly added year, and the start period from the box.
      Assert.Equal( new[] { "2031", "2" }, new[] { Setting( "Period.StartYear" ), Setting( "Period.StartPeriod" ) } );
      // All three periods of the year are stored as rows.
      Assert.Equal( 3, new ActiveRecordset( "ds_period" ).Count( "[year]=2031" ) );
    }

    [Fact]
    public void AYearAddedPastTheOfferedOneIsSelectedWithItsPeriods()
    {
      var calendar = new ActiveRecordset( "ds_period" );
      // first is one past the latest stored year, or 2020 when the table is empty, through
      // DefaultIfEmpty(2019). added skips two further years. For example, a latest year of 2024
      // gives first 2025 and added 2027.
      int first = calendar.Find().Tables[0].Rows.Cast<DataRow>().Select( r => (int)r["year"] ).DefaultIfEmpty( 2019 ).Max() + 1, added = first + 2;
      DataRow row = calendar.New();
      // A single period spanning the whole year is enough to make first a stored year.
      row["year"] = first; row["period"] = 1; row["start_on"] = new DateTime( first, 1, 1 ); row["end_on"] = new DateTime( first, 12, 31 );
      calendar.Add( row );
      calendar.Save();
      string selected = null;
      try {
        Options( pages => {
          var page = Page<PeriodOptionPanel>( pages );
          var form = new Modal<SetPeriodForm>( f => { f.Controls.OfType<NumericUpDown>().First().Value = added; f.AcceptButton.PerformClick(); } );
          ( (Button)page.Controls.Find( "buttonSetPeriod", true ).Single() ).PerformClick();
          form.Check();
          // Exactly one year must be selected in the list after the form closes.
          selected = ( (ListView)page.Controls.Find( "listViewYear", true ).Single() ).SelectedItems.Cast<ListViewItem>().Single().Text;
        } );
      }
      finally { ActiveRecordset.ExecuteNonQuery( "DELETE FROM period WHERE year IN (" + first + "," + added + ")" ); }
      Assert.Equal( added.ToString(), selected );
    }

    [Fact]
    public void AStartPeriodTypedIntoItsBoxIsSaved()
    {
      ServiceRepository.Instance.GetService<IConfigService>().Set( "Period.StartPeriod", "0" );   // as a new set has it
      Options( pages => {
        var box = (NumericUpDown)Page<PeriodOptionPanel>( pages ).Controls.Find( "numericUpDownStartPeriod", true ).Single();
        // The value is set through Text, as when typed, rather than through Value, and OK must
        // still save it.
        box.Text = "4";
      } );
      Assert.Equal( "4", Setting( "Period.StartPeriod" ) );
    }

    [Fact]
    public void EachStyleTypeGivesTheValueCellItsEditor()
    {
      // One config row per style type, including precent as it is spelled in the code and a type
      // with no style.
      foreach ( string type in new[] { "int", "precent", "decimal", "bool", "Color", "Font", "FileName", "Popup", "PopEdit", "unknown" } ) Setting( "Other." + type, "Other", type );
      Setting( "Other.List", "Other", "comboList", "甲|乙" );
      C1FlexGrid grid = null;
      Options( pages => grid = Grid( Page<OtherOptionPanel>( pages ) ) );
      // The header row, the eleven settings added here and two the page already has.
      Assert.Equal( 14, grid.Rows.Count );
      var number = (NumericTextBox)grid.Styles["int"].Editor;
      // The int style gets an integer type, a grouped number format and a minimum of zero.
      Assert.Equal( new object[] { typeof( int ), "#,###", 0m }, new object[] { grid.Styles["int"].DataType, number.Format, number.Minimum } );
      // The precent editor is capped at 100.
      Assert.Equal( 100m, ( (NumericTextBox)grid.Styles["precent"].Editor ).Maximum );
      Assert.Equal( typeof( bool ), grid.Styles["bool"].DataType );
      Assert.IsType<ColorPicker>( grid.Styles["Color"].Editor );
      Assert.IsType<FontPicker>( grid.Styles["Font"].Editor );
      Assert.IsType<FileNamePicker>( grid.Styles["FileName"].Editor );
      // Popup gets an ellipsis button; PopEdit gets "|..." so the text stays editable next to the
      // button; comboList takes its items from the description.
      Assert.Equal( new[] { "...", "|...", "甲|乙" }, new[] { grid.Styles["Popup"].ComboList, grid.Styles["PopEdit"].ComboList, grid.Styles["Other.List"].ComboList } );
      // A style type with no handling gets no cell style at all.
      Assert.Null( grid.Styles["unknown"] );
    }
  }
}
