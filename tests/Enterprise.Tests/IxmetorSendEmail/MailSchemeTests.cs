using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Enterprise.Tests.Framework017;
using Framework.Rails.Gui;
using Xunit;
using static Enterprise.Tests.BasicDataImport.Db;

namespace Enterprise.Tests.IxmetorSendEmail
{
  // 039's mail form on a purchase order (邮件 on its card): the user's scheme saved with 设计 > 保存方案, which sends its
  // DELETEs and INSERT as one batch without separators, as SQL Server takes them.
  [Collection( "Kernel" )]
  public class MailSchemeTests : IClassFixture<Database.AccountSetTests.AccountSet>, IDisposable
  {
    readonly Form bench;

    public MailSchemeTests( Database.AccountSetTests.AccountSet accountSet )
    {
      bench = Ui.Bench( accountSet.Number, new[] { "/Framework/Workbench/MainMenu", "000.Enterprise.addin" }, new[] { "/Framework/Views", "017.addin" }, new[] { "/Framework/Views/journal", "017.bill.addin" }, new[] { "/Framework/ActiveRecord/Validator", "012.addin" }, new[] { "/Framework/Filters", "014.addin" } );
      StockBillTests.Data();
    }

    public void Dispose() { bench.Close(); }

    static T Named<T>( Control parent, string name ) where T : Control => Ui.Find<T>( parent, name );

    /// <summary>admin's only scheme for the bill type (the purchase order, 71, unless named), with these templates; its id.</summary>
    static int Scheme( string title, string content, int billType = 71 )
    {
      Exec( "DELETE FROM t_MessageSchemeDetail" );
      Exec( "DELETE FROM t_MessageScheme" );
      Exec( "INSERT INTO t_MessageScheme (user_id, billTypeID, emailTitle, emailContent) VALUES (" + Scalar( "SELECT id FROM [user] WHERE number = 'admin'" ) + ", " + billType + ", '" + title + "', '" + content + "')" );
      return Scalar( "SELECT MAX(id) FROM t_MessageScheme" );
    }

    static string[] Recipients( Form f ) => Named<DataGridView>( f, "dgvReceiveDetail" ).Rows.Cast<DataGridViewRow>().Select( r => (string)r.Cells["FEmail"].Value ).ToArray();

    [Fact]
    public void ARecipientRemovedAndTheSchemeSavedStaysRemovedWhenTheFormOpensAgain()
    {
      StockBillTests.PurchaseOrder();
      Control card = Assert.IsType<CardView>( Ui.Active );
      Exec( "INSERT INTO supplier (number, name, email) VALUES ('V34a', '甲厂', 'a34@example.com'), ('V34b', '乙厂', 'b34@example.com'), ('V34c', '丙厂', 'c34@example.com')" );
      int scheme = Scheme( "采购订单 [单据头.单据编号]", "[单据体.物料代码]: [单据体.数量]" );
      foreach ( string v in new[] { "V34a", "V34b", "V34c" } )
        Exec( "INSERT INTO t_MessageSchemeDetail (schemeID, linkManType, linkManID, isSelect) VALUES (" + scheme + ", 'S', " + Scalar( "SELECT id FROM supplier WHERE number = '" + v + "'" ) + ", 1)" );
      // 设计, 乙厂 chosen and 删除, 保存方案.
      string[] saved = null;
      var form = new Modal<Ixmetor.SendEmail.SendEmailForm>( f => {
        Named<Button>( f, "btnDesign" ).PerformClick();
        DataGridView grid = Named<DataGridView>( f, "dgvReceiveDetail" );
        grid.ClearSelection();
        grid.Rows[1].Selected = true;
        Named<Button>( f, "btnDelete" ).PerformClick();
        Named<Button>( f, "btnSave" ).PerformClick();
      } );
      saved = Ui.Boxes( () => Ui.Click( card, "ToolStripSendEMail" ) );
      form.Check();
      Assert.Equal( new[] { "方案保存成功！" }, saved );
      // 邮件 again: the scheme gives the two recipients that stayed.
      string[] reopened = null;
      var again = new Modal<Ixmetor.SendEmail.SendEmailForm>( f => reopened = Recipients( f ) );
      Ui.Boxes( () => Ui.Click( card, "ToolStripSendEMail" ) );
      again.Check();
      Assert.Equal( new[] { "a34@example.com", "c34@example.com" }, reopened );
    }

    [Fact]   // A scheme's customer (客户) recipient, as a supplier, is listed with its address when the form opens
    public void ACustomerOfTheSchemeIsListedWhenTheFormOpens()
    {
      StockBillTests.PurchaseOrder();
      Control card = Assert.IsType<CardView>( Ui.Active );
      Exec( "INSERT INTO organization (number, name, email) VALUES ('C34', '丁店', 'd34@example.com')" );
      Exec( "INSERT INTO t_MessageSchemeDetail (schemeID, linkManType, linkManID, isSelect) VALUES (" + Scheme( "采购订单 [单据头.单据编号]", "[单据体.物料代码]" ) + ", 'C', " + Scalar( "SELECT id FROM organization WHERE number = 'C34'" ) + ", 1)" );
      string[] listed = null;
      var form = new Modal<Ixmetor.SendEmail.SendEmailForm>( f => listed = Recipients( f ) );
      Assert.Empty( Ui.Boxes( () => Ui.Click( card, "ToolStripSendEMail" ) ) );
      form.Check();
      Assert.Equal( new[] { "d34@example.com" }, listed );
    }

    [Fact]   // A first scheme, its templates written in 设计 before any recipient is added, is saved and said so
    public void ASchemeWithNoRecipientsYetIsSaved()
    {
      int order = StockBillTests.PurchaseOrder();
      Control card = Assert.IsType<CardView>( Ui.Active );
      Exec( "DELETE FROM t_MessageSchemeDetail" );
      Exec( "DELETE FROM t_MessageScheme" );
      string title = null;
      var form = new Modal<Ixmetor.SendEmail.SendEmailForm>( f => {
        Named<Button>( f, "btnDesign" ).PerformClick();
        Named<TextBox>( f, "txtTitle" ).Text = "订单 [单据头.单据编号]";
        Named<TextBox>( f, "txtContent" ).Text = "[单据体.物料代码]";
        Named<Button>( f, "btnSave" ).PerformClick();
        Named<TextBox>( f, "txtTitle" ).Text = "订单 [单据头.单据编号] [PO]";   // a bracketed word that is no field stays as typed
        Named<Button>( f, "btnPreview" ).PerformClick();
        title = Named<TextBox>( f, "txtTitle" ).Text;
      } );
      string[] boxes = Ui.Boxes( () => Ui.Click( card, "ToolStripSendEMail" ) );
      form.Check();
      Assert.Equal( new[] { "方案保存成功！" }, boxes );
      Assert.Equal( new[] { "订单 [单据头.单据编号]" }, Rows( "SELECT emailTitle FROM t_MessageScheme" ) );
      Assert.Equal( "订单 " + Rows( "SELECT number FROM POOrder WHERE id = " + order )[0] + " [PO]", title );
    }

    [Fact]   // A receipt's (外购入库, bill type 1) 邮件 lists its fields in 设计 and fills its scheme with its own values
    public void AReceiptsMailListsItsFieldsAndFillsItsSchemeWithItsValues()
    {
      InBillCardView card = StockBillTests.Receipt( StockBillTests.PurchaseOrder() );
      Scheme( "入库 [单据头.单据编号]", "[单据体.物料代码]: [单据体.数量]", 1 );
      string[] fields = null, text = null;
      var form = new Modal<Ixmetor.SendEmail.SendEmailForm>( f => {
        fields = Named<TreeView>( f, "tvBillFields" ).Nodes.Cast<TreeNode>().SelectMany( n => n.Nodes.Cast<TreeNode>().Select( c => n.Text + "." + c.Text ) ).ToArray();
        text = new[] { "txtTitle", "txtContent" }.Select( n => Named<TextBox>( f, n ).Text.Trim() ).ToArray();
      } );
      Ui.Boxes( () => Ui.Click( card, "ToolStripSendEMail" ) );
      form.Check();
      Assert.Equal( new[] { "单据头.单据编号", "单据头.日期", "单据体.物料代码", "单据体.数量" }, fields );
      Assert.Equal( "入库 " + Rows( "SELECT number FROM ICStockBill WHERE id = " + card.Id )[0], text[0] );
      Assert.Equal( new[] { "B01: 10", "B02: 4" }, text[1].Split( new[] { Environment.NewLine }, StringSplitOptions.None ).OrderBy( l => l ) );   // a line each, in the receipt's order
    }
  }
}
