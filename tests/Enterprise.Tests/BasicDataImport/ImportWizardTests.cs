/*
 * Drives the basic-data import wizard from the BaseData menu and checks the log it writes and the
 * rows it stores. Each test writes a one-sheet .xls file with NPOI. It then builds a Modal
 * callback that clicks through the wizard's steps, and clicks the menu item. The callback copies
 * the result text into a local, and the assertions after Check read that local. The constructor
 * connects the fixture's account set, so every query and insert below goes to that one database.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Enterprise.Tests.Database;
using Framework;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Ixmetor.BasicDataImport.Gui;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Enterprise.Tests.BasicDataImport
{
  // BaseData > 基础资料引入 opens the wizard; the ticked kinds are read from their .xls files into the account set.
  [Collection( "Kernel" )]
  public class ImportWizardTests : IClassFixture<AccountSetTests.AccountSet>
  {
    public ImportWizardTests( AccountSetTests.AccountSet accountSet )
    {
      // Connecting by the fixture's number points the ActiveRecordset reads and writes below at
      // the shared account set.
      ServiceRepository.Instance.GetService<ICompanyService>().Connect( accountSet.Number );
    }

    /// <summary>
    /// Looks the button up by the key "next" in the form's own Controls collection, so the button
    /// must be a direct child of the form. On the last step this same button reads 完成, as the first
    /// test asserts.
    /// </summary>
    static void Next( Form wizard ) => ( (Button)wizard.Controls["next"] ).PerformClick();

    /// <summary>The control's top-left part is not covered by another shown control of its step.</summary>
    static void Uncovered( Form wizard, string name )
    {
      Control c = Ui.Find<Control>( wizard, name );
      // Hit-tests a point 10 pixels right and 6 down from the control's top-left in its parent's
      // coordinates, skipping invisible siblings. If a visible sibling lies over that point,
      // GetChildAtPoint returns the sibling and Assert.Same fails.
      Assert.Same( c, c.Parent.GetChildAtPoint( c.Location + new System.Drawing.Size( 10, 6 ), GetChildAtPointSkip.Invisible ) );
    }

    static string Sheet( params string[][] rows )
    {
      // A random temp name keeps repeated runs from sharing a file; each test deletes it after the
      // wizard has read it.
      string path = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() + ".xls" );
      var book = new HSSFWorkbook();
      var sheet = book.CreateSheet( "sheet1" );
      for ( int r = 0; r < rows.Length; r++ )
        for ( int c = 0; c < rows[r].Length; c++ ) ( sheet.GetRow( r ) ?? sheet.CreateRow( r ) ).CreateCell( c ).SetCellValue( rows[r][c] );
      using ( var f = File.Create( path ) ) book.Write( f );
      return path;
    }

    [Fact]
    public void TheBaseDataMenuImportsTheRowsOfASheetAndLogsTheRefusedOnes()
    {
      // A detail group whose name matches the sheet's 所属类别 value, so USD's category resolves to
      // it; HKD's category 港澳 matches no group.
      var groups = new ActiveRecordset( "itemGroup" );
      DataRow group = groups.New();
      group["number"] = "01"; group["name"] = "外币"; group["fullName"] = "外币"; group["itemClass_id"] = 2025; group["parentID"] = 0; group["detail"] = true;
      groups.Add( group );
      groups.Save();
      // The header is followed by four rows. USD and HKD import, the second USD is refused for a
      // duplicate code and EUR for an empty name, which gives a total of 4 with 2 succeeded and 2
      // failed.
      string file = Sheet( new[] { "币别代码", "币别名称", "所属类别", "换算方式", "汇率", "小数位数", "换算率" },
        new[] { "USD", "美元", "外币", "*", "6.5", "2", "1" }, new[] { "HKD", "港币", "港澳", "*", "0.9", "2", "1" },
        new[] { "USD", "美金", "外币", "*", "7", "2", "1" }, new[] { "EUR", "", "外币", "*", "7.8", "2", "1" } );

      string log = null;
      var wizard = new Modal<BasicDataImportWizardForm>( w => {
        Next( w );
        var kinds = Ui.Find<DataGridView>( w, "dgvBasicDataItemList" );
        // Column 1 holds the kind's display name and column 5 the table its rows go to, so row 0
        // imports into currency.
        Assert.Equal( 14, kinds.Rows.Count );
        Assert.Equal( new object[] { "币别", "currency" }, new[] { kinds.Rows[0].Cells[1].Value, kinds.Rows[0].Cells[5].Value } );
        Uncovered( w, "dgvBasicDataItemList" );   // the step's description shows in the wizard's top panel only
        Ui.Find<CheckBox>( w, "chkBoxDefName" ).Checked = false;   // one file per kind
        kinds.Rows[0].Cells[0].Value = true;
        kinds.Rows[0].Cells[3].Value = file;                                 // as the file dialog sets it
        Next( w );
        // Copied out while the form is still open, because the assertions below run after the
        // wizard has closed.
        log = Ui.Find<TextBox>( w, "txtBoxMResultInfo" ).Text;
        Uncovered( w, "btnSaveAs" ); Uncovered( w, "lblProcessingInfo" );
        Next( w );
        Assert.Equal( "完成", w.Controls["next"].Text );
        Next( w );
        Assert.Equal( DialogResult.OK, w.DialogResult );
      } );
      Ui.MenuItem( "036.addin", "/Framework/Workbench/MainMenu/BaseData", "BasicDataImport" ).PerformClick();
      // The file is deleted before Check, so it is removed even when Check throws.
      File.Delete( file );
      wizard.Check();

      Assert.Contains( "总行数:4 成功行数:2 失败行数: 2", log );
      Assert.Contains( " 代码: USD 名称: 美金 错误:  存在代码重复的记录！", log );
      Assert.Contains( " 代码: EUR 名称:  错误:  存在名称为空的记录！", log );
      // The category gives the full number and name; an unknown one gives group 0 and no prefix.
      var rows = ActiveRecordset.ExecuteDataSet( "SELECT number, fullNumber, fullName, itemGroup_id, exchangeRate FROM currency ORDER BY id" ).Tables[0].Rows.Cast<DataRow>();
      // USD's full number is the group number, a dot and its own number, and its full name is the
      // group name, an underscore and its own name. HKD has no group, so both prefixes are empty,
      // giving .HKD and _港币. The exchange rate reads back with six decimals.
      Assert.Equal( new[] { "USD|01.USD|外币_美元|" + group["id"] + "|6.500000", "HKD|.HKD|_港币|0|0.900000" },
        rows.Select( r => string.Join( "|", r.ItemArray ) ) );
    }

    [Fact]
    public void AnEmployeeIsImportedWithTheUserItSignsInAs()
    {
      // The header lists all 24 columns of the employee kind in this order, even though the data
      // row leaves most of them empty.
      string[] columns = { "职员代码", "职员姓名", "所属类别", "所属部门", "职务", "性别", "婚姻状况", "英文名", "电话1", "电话2", "身份证号", "住址", "手机",
        "MSN", "QQ", "住宅电话", "电子邮件1", "电子邮件2", "银行账户", "开户银行", "籍贯", "生日", "入职日期", "备注" };
      string file = Sheet( columns, new[] { "E01", "张三", "", "", "", "男", "已婚", "Zhang", "", "", "", "", "", "", "", "", "", "", "", "", "", "1980-01-02", "2010-03-04", "" } );
      string log = null;
      var wizard = new Modal<BasicDataImportWizardForm>( w => {
        Next( w );
        var kinds = Ui.Find<DataGridView>( w, "dgvBasicDataItemList" );
        Ui.Find<CheckBox>( w, "chkBoxDefName" ).Checked = false;
        kinds.Rows[4].Cells[0].Value = true;   // 职员
        kinds.Rows[4].Cells[3].Value = file;
        Next( w );
        log = Ui.Find<TextBox>( w, "txtBoxMResultInfo" ).Text;
      } );
      Ui.MenuItem( "036.addin", "/Framework/Workbench/MainMenu/BaseData", "BasicDataImport" ).PerformClick();
      File.Delete( file );
      wizard.Check();

      // The one data row is counted, imported and not refused.
      Assert.Contains( "总行数:1 成功行数:1 失败行数: 0", log );
      // The employee row holds its user's code and names too: the 职员 list, card and picker read them there.
      Assert.Equal( new[] { "E01|张三|.E01|_张三|1|E01|张三|.E01|_张三" },
        Db.Rows( "SELECT u.number, u.name, u.fullNumber, u.fullName, e.gender, e.number, e.name, e.fullNumber, e.fullName FROM employee e JOIN [user] u ON u.id = e.user_id" ) );
    }
  }
}
