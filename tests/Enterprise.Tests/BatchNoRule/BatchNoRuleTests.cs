/*
 * Exercises the batch-number rule screens. A main form shows material groups in a tree and opens a
 * detail form for the selected group, and the detail form's level grid is saved into batchNoRule.
 * Groups and rules are inserted directly through ActiveRecordset before any form opens. In the
 * menu test the detail form's Modal is checked from inside the main form's callback, so the detail
 * assertions and its save finish before the main grid is read. Pick and Tick work the grid through
 * its editing control and key handlers rather than by setting values, so the form's own cell
 * events run.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.BasicDataImport;
using Enterprise.Tests.Database;
using Framework;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Ixmetor.BatchNoRule;
using Xunit;

namespace Enterprise.Tests.BatchNoRule
{
  // BaseData > 批号规则 shows the material groups; 管理 sets the levels of a group's batch number.
  [Collection( "Kernel" )]
  public class BatchNoRuleTests : IClassFixture<AccountSetTests.AccountSet>
  {
    public BatchNoRuleTests( AccountSetTests.AccountSet accountSet )
    {
      // Same shared account set as the other Kernel tests.
      ServiceRepository.Instance.GetService<ICompanyService>().Connect( accountSet.Number );
    }

    /// <summary>
    /// Inserts one itemGroup row and returns the id read back from the saved row; a parent of 0
    /// makes a top-level group.
    /// </summary>
    static int Group( string number, string name, string fullName, int parent, int itemClass, bool detail = false )
    {
      var groups = new ActiveRecordset( "itemGroup" );
      DataRow row = groups.New();
      row["number"] = number; row["name"] = name; row["fullName"] = fullName; row["parentID"] = parent; row["itemClass_id"] = itemClass; row["detail"] = detail;
      groups.Add( row );
      groups.Save();
      return (int)row["id"];
    }

    /// <summary>
    /// Joins the named cells of each row with "|". string.Join writes a null cell as an empty
    /// field, which is why the never-set format column shows as "||" in the expected rows.
    /// </summary>
    static string[] Rows( DataGridView grid, params string[] columns ) =>
      grid.Rows.Cast<DataGridViewRow>().Select( r => string.Join( "|", columns.Select( c => r.Cells[c].Value ) ) ).ToArray();

    /// <summary>Picks a property by its name in the 属性 cell's editor, as the user does.</summary>
    static void Pick( DataGridView levels, int row, string name )
    {
      // BeginEdit works on the current cell only, so the cell is made current first.
      levels.CurrentCell = levels.Rows[row].Cells["FPropName"];
      Assert.True( levels.BeginEdit( true ) );
      var editor = (ComboBox)levels.EditingControl;
      // FindStringExact gives -1 for a name not in the list, which clears the selection and makes
      // the check below fail.
      editor.SelectedIndex = editor.FindStringExact( name );
      Assert.True( levels.EndEdit() );
      // The formatted value is compared because the cell holds the property's id and shows its
      // name; stored rules read back ids such as 5 and 7.
      Assert.Equal( name, levels.Rows[row].Cells["FPropName"].FormattedValue );
    }

    /// <summary>Ticks the 流水号依据 box with the space bar, as the user does, and moves on to the next cell.</summary>
    static void Tick( DataGridView levels, int row )
    {
      levels.CurrentCell = levels.Rows[row].Cells["FSerialNoBasis"];
      // OnKeyDown and OnKeyUp are protected, so they are invoked through reflection with the space
      // key's down and up pair, the way a key press reaches the check-box cell.
      foreach ( string key in new[] { "OnKeyDown", "OnKeyUp" } )
        typeof( DataGridView ).GetMethod( key, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( levels, new object[] { new KeyEventArgs( Keys.Space ) } );
      // Moving to another cell commits the toggled value to the row before OK reads the grid.
      levels.CurrentCell = levels.Rows[row].Cells["FLength"];
    }

    [Fact]
    public void TheBaseDataMenuSavesTheLevelsOfAMaterialGroup()
    {
      // The groups here are created under item class 4, the class the tree lists under 所有物料; 02
      // uses another class and stays out.
      int raw = Group( "01", "原材料", "原材料", 0, 4 );
      Group( "01.01", "钢材", "原材料_钢材", raw, 4 );
      Group( "01.02", "铝材", "原材料_铝材", raw, 4, true );   // a detail group: not in the tree
      Group( "02", "外币", "外币", 0, 2025 );                   // not a material group

      var detail = new Modal<BatchNoRuleDetailForm>( d => {
        Assert.Equal( "原材料_钢材", Ui.Find<TextBox>( d, "txtItemGroupName" ).Text );
        // Two levels give the grid two rows to fill.
        Ui.Find<NumericUpDown>( d, "nudLevelNums" ).Value = 2;
        DataGridView levels = Ui.Find<DataGridView>( d, "dgvRuleDetail" );
        // Level 1 is a date of length 8 and is ticked as the serial-number basis; level 2 is a
        // serial number of length 4.
        Pick( levels, 0, "日期" ); levels.Rows[0].Cells["FLength"].Value = 8; Tick( levels, 0 );
        Pick( levels, 1, "流水号" ); levels.Rows[1].Cells["FLength"].Value = 4;
        Ui.Find<Button>( d, "btnOK" ).PerformClick();
      } );
      string[] tree = null, shown = null;
      var main = new Modal<BatchNoRuleMainForm>( m => {
        TreeView catalog = Ui.Find<TreeView>( m, "tvCatalog" );
        TreeNode root = catalog.Nodes.Cast<TreeNode>().Single();
        // Flattens the root and two levels below it in pre-order, which covers every group created
        // in this test.
        tree = new[] { root }.Concat( root.Nodes.Cast<TreeNode>().SelectMany( n => new[] { n }.Concat( n.Nodes.Cast<TreeNode>() ) ) ).Select( n => n.Text ).ToArray();
        // Tree nodes are keyed by group number, so the lookup goes 01 and then 01.01.
        catalog.SelectedNode = root.Nodes["01"].Nodes["01.01"];
        Ui.Find<ToolStrip>( m, "toolStrip1" ).Items["tsBtnManage"].PerformClick();
        // Called after the manage click so the detail form's callback has run and its levels are
        // saved before the main grid is read.
        detail.Check();
        // The main grid's cells are read by these column names, unlike the detail grid's
        // F-prefixed names.
        shown = Rows( Ui.Find<DataGridView>( m, "dgvRuleDetail" ), "级次", "批号属性", "格式", "长度", "流水号依据" );
      } );
      Ui.MenuItem( "000.Enterprise.addin", "/Framework/Workbench/MainMenu/BaseData", "BatchNoRule" ).PerformClick();
      main.Check();

      Assert.Equal( new[] { "所有物料", "01(原材料)", "01.01(钢材)" }, tree );
      // A ticked basis shows as 是 and an unticked one as 否; the format was never set, so it is
      // empty.
      Assert.Equal( new[] { "1|日期||8|是", "2|流水号||4|否" }, shown );
    }

    [Fact]
    public void AGroupsRulesComeBackAndTheLevelSpinnerAddsOrDropsTheLastLevel()
    {
      int group = Group( "03", "成品", "成品", 0, 4, true );
      var rules = new ActiveRecordset( "batchNoRule" );
      // Each array is level number, property id, length and serial basis; level 1 is stored
      // ticked.
      foreach ( int[] level in new[] { new[] { 1, 5, 6, 1 }, new[] { 2, 7, 3, 0 } } ) {
        DataRow row = rules.New();
        row["levelNo"] = level[0]; row["itemGroup_id"] = group; row["batchNoProp_id"] = level[1]; row["format"] = ""; row["length"] = level[2]; row["serialNoBasis"] = level[3];
        rules.Add( row );
      }
      rules.Save();

      // Built directly from the group's id and name, so no menu, tree or modal hook is involved.
      using ( var form = new BatchNoRuleDetailForm( group, "成品" ) ) {
        form.Show();
        NumericUpDown count = Ui.Find<NumericUpDown>( form, "nudLevelNums" );
        DataGridView levels = Ui.Find<DataGridView>( form, "dgvRuleDetail" );
        string[] stored = { "1|5|6|1", "2|7|3|0" };
        // The spinner starts at the number of stored levels.
        Assert.Equal( 2, count.Value );
        Assert.Equal( stored, Rows( levels, "FLevelNo", "FPropName", "FLength", "FSerialNoBasis" ) );
        count.Value = 3;
        // Raising the count to 3 appends one row with the defaults 1, 1 and 0 and keeps the stored
        // rows.
        Assert.Equal( stored.Concat( new[] { "3|1|1|0" } ), Rows( levels, "FLevelNo", "FPropName", "FLength", "FSerialNoBasis" ) );
        count.Value = 2;
        // Lowering the count drops only that appended last row.
        Assert.Equal( stored, Rows( levels, "FLevelNo", "FPropName", "FLength", "FSerialNoBasis" ) );
        Tick( levels, 0 );   // the stored basis is ticked: the space bar clears it
        Assert.Equal( "0", levels.Rows[0].Cells["FSerialNoBasis"].Value.ToString() );
      }
    }

    [Fact]
    public void ManagingBeforeAGroupIsPickedAsksForOne()
    {
      string[] boxes = null;
      // Ui.Boxes runs the click, answers each message box with OK and returns their texts; no tree
      // node is selected yet.
      var main = new Modal<BatchNoRuleMainForm>( m => boxes = Ui.Boxes( Ui.Find<ToolStrip>( m, "toolStrip1" ).Items["tsBtnManage"].PerformClick, DialogResult.OK ) );
      Ui.MenuItem( "000.Enterprise.addin", "/Framework/Workbench/MainMenu/BaseData", "BatchNoRule" ).PerformClick();
      main.Check();
      Assert.Equal( new[] { "请先选择一个明细的物料类别！" }, boxes );
    }

    [Fact]
    public void ALevelOfCustomTextWithoutItsTextIsRefused()
    {
      int group = Group( "04", "辅料", "辅料", 0, 4, true );
      using ( var form = new BatchNoRuleDetailForm( group, "辅料" ) ) {
        form.Show();
        NumericUpDown count = Ui.Find<NumericUpDown>( form, "nudLevelNums" );
        // Raised one level at a time to reach three rows.
        count.Value = 2; count.Value = 3;
        DataGridView levels = Ui.Find<DataGridView>( form, "dgvRuleDetail" );
        // The custom-text level gets a length but never a format text.
        Pick( levels, 0, "自定义字符" ); levels.Rows[0].Cells["FLength"].Value = 2;
        Pick( levels, 1, "日期" ); levels.Rows[1].Cells["FLength"].Value = 8; Tick( levels, 1 );
        Pick( levels, 2, "流水号" ); levels.Rows[2].Cells["FLength"].Value = 4;
        string[] boxes = Ui.Boxes( Ui.Find<Button>( form, "btnOK" ).PerformClick, DialogResult.OK );
        // The message gives the bad level's 1-based row.
        Assert.Contains( "第1行【属性】列为“自定义”时,【格式】列的值不能为空！", boxes.Single() );
      }
      // The refused OK wrote no rule for the group.
      Assert.Equal( 0, Db.Scalar( "SELECT COUNT(*) FROM batchNoRule WHERE itemGroup_id = " + group ) );
    }
  }
}
