using System;
using System.Linq;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using Enterprise.Tests.BasicDataImport;
using static Enterprise.Tests.BasicDataImport.Db;
using Framework.Base.Gui;
using Framework.Rails.Gui;
using Framework.Rails.Gui.Controls;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Ui;

namespace Enterprise.Tests.Framework017
{
  // The amount a bill line carries for the cost forms and the charts; the codes bills and records are
  // looked up by.
  [Collection( "Kernel" )]
  public class BillAmountAndCodeTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public BillAmountAndCodeTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, ProductionBillTests.AddIns.Concat( new[] { new[] { "/Framework/Workbench/MainMenu/Report", "017.report.addin" }, new[] { "/Framework/Views/businessdataedit", "017.basedata.addin" } } ).ToArray() );
      StockBillTests.Data();
    }

    public void Dispose() { Ui.Close( bench ); }

    /// <summary>4 of the item received at 5 (金额 20) and 2 of them issued, typed on their cards; then 期末 > 产品成本计算 for
    /// this month; the issue's card.</summary>
    static CardView ReceivedIssuedAndCosted( string item )
    {
      DateTime first = new DateTime( DateTime.Today.Year, DateTime.Today.Month, 1 );
      Exec( "INSERT INTO period ([year], [period], start_on, end_on) SELECT " + first.Year + ", " + first.Month + ", '" + first.ToString( "yyyy-MM-dd" ) + "', '"
        + first.AddMonths( 1 ).AddDays( -1 ).ToString( "yyyy-MM-dd" ) + "' FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM period WHERE [year] = " + first.Year + " AND [period] = " + first.Month + ")" );
      CardView receipt = TypedBillTests.New( "winList" );
      ProductionBillTests.Pick( receipt, "supplier_id", "钢厂" );
      ProductionBillTests.Pick( receipt, "DCStock_id", "原料仓" );
      TypedBillTests.Type( receipt, 1, "item_id", item );
      TypedBillTests.Type( receipt, 1, "auxQty", "4" );
      TypedBillTests.Type( receipt, 1, "auxTaxPrice", "5" );
      Assert.True( receipt.SaveRecord(), Status );
      CardView issue = TypedBillTests.New( "xoutList" );
      ProductionBillTests.Pick( issue, "organization_id", "客户甲" );
      ProductionBillTests.Pick( issue, "SCStock_id", "原料仓" );
      TypedBillTests.Type( issue, 1, "item_id", item );
      TypedBillTests.Type( issue, 1, "auxQty", "2" );
      Assert.True( issue.SaveRecord(), Status );

      Ui.MenuItem( "017.report.addin", "/Framework/Workbench/MainMenu/Period", "InventoryCostCalculate" ).PerformClick();
      CalcProductCostForm cost = Application.OpenForms.OfType<CalcProductCostForm>().Last();
      Ui.Find<NumericUpDown>( cost, "numYear" ).Value = first.Year;
      Ui.Find<NumericUpDown>( cost, "numPeriod" ).Value = first.Month;
      Assert.Equal( new[] { "成本计算完成。" }, Ui.Boxes( () => Ui.Find<Button>( cost, "btnCalc" ).PerformClick() ) );
      cost.Close();
      return issue;
    }

    [Fact]
    public void AReceiptTypedOnItsCardGivesItsIssueItsCostAndTheChartShowsIt()
    {
      Exec( "INSERT INTO item (number, name, batchManager, unit_id, secUnit_id, secCoefficient) VALUES ('K30', '成本件', 0, 1, 0, 0)" );
      CardView issue = ReceivedIssuedAndCosted( TypedBillTests.Item( "K30" ).ToString() );
      Assert.Equal( new[] { "10" }, Rows( "SELECT amount FROM ICStockBillEntry WHERE parent_id = " + issue.Id ) );

      // 物料金额图: the receipt's 20 and the issue's cost 10.
      Ui.MenuItem( "017.report.addin", "/Framework/Workbench/MainMenu/Report", "chart_stockbill_amount" ).PerformClick();
      Application.DoEvents();
      Chart chart = Active.Controls.Find( "chart1", true ).OfType<Chart>().Single();
      Assert.Contains( "成本件=30", ChartViewTests.Points( chart.Series[0] ) );
    }

    [Fact]
    public void ATasksPickingBillIsCostedAsAnIssueAndLeavesTheAverageToTheReceipts()
    {
      // MO1 confirmed, released and picked from its journal: its picking bill takes 10 P01 out of 成品仓.
      ProductionBillTests.Seed();
      ScoutCardView scout = ProductionBillTests.ConfirmedReleasedAndPicked();
      CardView issue = ReceivedIssuedAndCosted( TypedBillTests.Item( "P01" ).ToString() );
      // 期末 > 更新成品发出成本: each issue's price is its cost over its quantity.
      Ui.MenuItem( "017.report.addin", "/Framework/Workbench/MainMenu/Period", "UpdateProductSendCostPrice" ).PerformClick();
      UpdateProductSendCostForm price = Application.OpenForms.OfType<UpdateProductSendCostForm>().Last();
      Ui.Find<NumericUpDown>( price, "numYear" ).Value = DateTime.Today.Year;
      Ui.Find<NumericUpDown>( price, "numPeriod" ).Value = DateTime.Today.Month;
      Assert.Equal( new[] { "发出成本单价已更新。" }, Ui.Boxes( () => Ui.Find<Button>( price, "btnUpdate" ).PerformClick() ) );
      price.Close();
      // The receipt's 5 alone is the average: the issue's 2 cost 10, the picking bill's 10 P01 cost 50.
      Assert.Equal( new[] { "10|5", "50|5" }, Rows( "SELECT e.amount, e.price FROM ICStockBillEntry e JOIN item i ON i.id = e.item_id WHERE i.number = 'P01' AND e.parent_id IN ("
        + issue.Id + ", " + scout.Id + ") ORDER BY e.parent_id = " + scout.Id ) );
    }

    [Fact]
    public void ADuplicateBillNumberAndAnEmptyItemCodeAreRefused()
    {
      // The same number typed on two purchase orders: the second is refused.
      foreach ( bool saved in new[] { true, false } ) {
        CardView order = TypedBillTests.New( "poordList" );
        Ui.Find<TextBox>( order, "TextboxNumber" ).Text = "PO-007-X";
        ProductionBillTests.Pick( order, "supplier_id", "钢厂" );
        TypedBillTests.Type( order, 1, "item_id", TypedBillTests.Item( "B01" ).ToString() );
        TypedBillTests.Type( order, 1, "auxQty", "1" );
        Assert.Equal( saved, order.SaveRecord() );
      }
      Assert.Equal( "1.单据编号已存在。", Status );
      Assert.Equal( new[] { "1" }, Rows( "SELECT COUNT(*) FROM POOrder WHERE number = 'PO-007-X'" ) );

      // An item without 代码: its card's 保存 refuses it.
      Control catalog = MasterDataTests.Open( "Item" );
      TreeView tree = (TreeView)catalog.Controls.Find( "treeView", true )[0];
      MasterDataTests.Click( tree, tree.Nodes[0], MouseButtons.Left );
      Assert.Contains( MasterDataTests.Messages( () => MasterDataTests.Add( catalog, "", "无代码" ) ), m => m.Contains( "'number'" ) );
      Assert.Empty( Rows( "SELECT id FROM item WHERE name = '无代码'" ) );

      // A 地区 code typed twice into the 辅助资料 grid: the second is refused, the same code of another kind is not.
      Ui.MenuItem( "017.basedata.addin", "/Framework/Workbench/MainMenu/BaseData", "AuxBaseData" ).PerformClick();
      ListBox kinds = MasterDataTests.All( Active ).OfType<ListBox>().Single();
      FlexGrid grid = MasterDataTests.All( Active ).OfType<FlexGrid>().Single();
      foreach ( int kind in new[] { 0, 0, 1 } ) {   // 地区 twice, 行业
        kinds.SelectedIndex = kind;
        int row = grid.Rows.Count - 1;
        grid.Select( row, 1 );
        grid[row, "number"] = "R30";
        grid[row, "name"] = "区" + kind;
        grid.Focus();
        Ui.MenuItem( "017.addin", "/Framework/Workbench/ToolBar/Record", "Save" ).PerformClick();
      }
      Assert.Equal( new[] { "区0|2", "区1|3" }, Rows( "SELECT name, subMesType_id FROM subMessage WHERE number = 'R30' ORDER BY name" ) );
    }
  }
}
