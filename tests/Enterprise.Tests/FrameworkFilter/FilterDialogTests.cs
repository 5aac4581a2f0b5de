/*
 * Builds a throwaway model folder with two datasets, three views and a value list, reloads the
 * rails service so the filter dialogs can find them, and then drives those dialogs from start to
 * finish. The FilterModels fixture is shared by the filter and picker test classes. Each test
 * class's constructor first connects the account set and then seeds the users f01 and f02, so the
 * models and the users exist before any dialog opens. The tests read back SqlWhere and SqlOrderBy,
 * and the first test runs them against t_pick to show they select the expected rows. Disposing the
 * fixture deletes the folder and reloads the rails service, so later tests do not see these
 * models.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Framework;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Framework.CommunicationContext;
using Framework.Filter;
using Framework.Filter.Generic;
using Framework.Kernel;
using Framework.Picklist;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.FrameworkFilter
{
  /// <summary>Views and datasets over the user table for the filter and picker tests (model/filtertest), and two users f01, f02.</summary>
  public class FilterModels : IDisposable
  {
    /// <summary>
    /// The folder sits under the test output directory, and Dispose removes everything written into
    /// it.
    /// </summary>
    readonly string folder = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "model", "filtertest" );

    public FilterModels()
    {
      // The container and the add-in node are process-wide, so each is set up only when it is
      // missing; a fixture built after other kernel tests therefore reuses them.
      if ( DefaultHttpApplication.Container == null )
        DefaultHttpApplication.Initialize( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Ioc.config" ) );
      if ( AddInTree.GetTreeNode( "/Framework/Filters", false ) == null )
        AddInTree.Load( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "AddIns", "014.addin" ) );
      // CreateDirectory is a no-op on an existing folder and WriteAllText overwrites, so a folder
      // left behind by an aborted run is simply rewritten.
      Directory.CreateDirectory( folder );
      // Both datasets cover the same user table. t_users marks number as filter_input, so it must
      // be filled. t_users_report adds per-field rules: number picks from the lookup view t_pick
      // by its number key, name is asked once per operator in '>=,<=', and locked offers the
      // VLTestLocked value list.
      File.WriteAllText( Path.Combine( folder, "filtertest.mdl.dataset" ), @"{
        t_users: { tables: { user: { fields: { id: { pk: true }, number: { caption: '编号', filterable: true, filter_input: true }, name: { caption: '名称', filterable: true }, locked: { caption: '锁定', filterable: true } } } } },
        t_users_report: { tables: { user: { fields: { id: { pk: true },
          number: { caption: '编号', filterable: true, filter_input: true, operate: { type: 'lookup', name: 't_pick', key: 'number' } },
          name: { caption: '名称', filterable: true, operator: '>=,<=' }, locked: { caption: '锁定', filterable: true, operate: { type: 'valuelist', name: 'VLTestLocked' } } } } } },
        t_pick: { tables: { user: { fields: { id: { pk: true }, number: {}, name: {} } } } } }" );
      // The 'filter' key chooses the panel: 'default' gives the DefaultFilterPanel and 'report'
      // the ReportFilterPanel that the tests look up by type. t_pick has no filter; it only
      // supplies the picker's dataset and its two visible columns.
      File.WriteAllText( Path.Combine( folder, "filtertest.mdl.view" ), @"{
        t_users_filter: { filter: 'default', dataset: 't_users' },
        t_users_report: { filter: 'report', dataset: 't_users_report' },
        t_pick: { dataset: 't_pick', controls: { number: { field: 'user.number', propertys: { Caption: '编号', Visible: true } }, name: { field: 'user.name', propertys: { Caption: '名称', Visible: true } } } } }" );
      // Each item maps the text shown to the stored value; the report test reads the False entry
      // back through the grid's DataMap.
      File.WriteAllText( Path.Combine( folder, "filtertest.mdl.valuelist" ), "{ VLTestLocked: { items: [ { text: '是', value: 'True' }, { text: '否', value: 'False' } ] } }" );
      // The new models are only picked up once the rails service is initialized again, so this
      // must follow the file writes.
      Rails.InitializeRails();
    }

    /// <summary>
    /// Being an expression-bodied property, it asks the service repository on every read rather
    /// than caching the result.
    /// </summary>
    public static IRailsService Rails => ServiceRepository.Instance.GetService<IRailsService>();

    /// <summary>Adds f01 张三 and f02 李四 to the connected account set once.</summary>
    public static void Users()
    {
      // Counting f01 first makes the seeding idempotent: every test constructor calls this, but
      // the two rows are added only once per account set.
      var users = new ActiveRecordset( "t_pick" );
      if ( users.Count( "[number]='f01'" ) > 0 ) return;
      foreach ( string[] u in new[] { new[] { "f01", "张三" }, new[] { "f02", "李四" } } ) {
        // New gives a row shaped for t_pick; the rows are collected by Add and written together by
        // the single Save after the loop.
        DataRow row = users.New();
        row["number"] = u[0]; row["name"] = u[1];
        users.Add( row );
      }
      users.Save();
    }

    public void Dispose()
    {
      // Deleting the folder before reinitializing leaves the rails service without the test
      // models.
      Directory.Delete( folder, true );
      Rails.InitializeRails();
    }
  }

  // The filter dialog of a view whose model sets "filter", with its row editor; on the account set: THIS PERIOD.
  [Collection( "Kernel" )]
  public class FilterDialogTests : IClassFixture<Database.AccountSetTests.AccountSet>, IClassFixture<FilterModels>
  {
    /// <summary>
    /// xUnit builds one instance per test, so the connect and the seeding run before every test,
    /// and Users returns early after its first success.
    /// </summary>
    public FilterDialogTests( Database.AccountSetTests.AccountSet accountSet, FilterModels models )
    {
      ServiceRepository.Instance.GetService<ICompanyService>().Connect( accountSet.Number );
      FilterModels.Users();
    }

    /// <summary>
    /// Collapses every run of whitespace into one space and trims the ends, so the expected WHERE
    /// text does not depend on the line breaks and indentation the generator emits.
    /// </summary>
    static string Clean( string sql ) => Regex.Replace( sql, @"\s+", " " ).Trim();

    /// <summary>
    /// The dialog's AcceptButton is its OK button; PerformClick runs the dialog's check, and
    /// DialogResult stays None when a required value is missing.
    /// </summary>
    static Button Ok( Form dialog ) => (Button)dialog.AcceptButton;

    [Fact]
    public void TheDefaultPanelTurnsItsRowsIntoTheWhereAndOrderOfTheView()
    {
      // These are declared outside the using block so the results can still be checked and queried
      // after the dialog is disposed.
      string where, order;
      using ( var dialog = new FilterDialog( "t_users_filter" ) ) {
        // Showing the dialog creates its controls and fills the panel's grids; the panel is looked
        // up by type because the view's filter kind decides which panel the dialog holds.
        dialog.Show();
        var panel = dialog.Controls.OfType<DefaultFilterPanel>().Single();
        // The rows are added straight into the grids' DataSource tables, with columns in the
        // panel's order: column, operator, value, relation, and the .NET type name.
        var filters = (DataTable)( (global::DevExpress.XtraGrid.GridControl)panel.Controls.Find( "gridWhere", true ).Single() ).DataSource;
        var orders = (DataTable)( (global::DevExpress.XtraGrid.GridControl)panel.Controls.Find( "gridOrder", true ).Single() ).DataSource;
        Ok( dialog ).PerformClick();
        Assert.Equal( DialogResult.None, dialog.DialogResult );   // 编号 must be given (filter_input)
        // LIKE wraps the value in % on both sides, as the asserted WHERE shows, so 'f0' matches
        // both f01 and f02.
        filters.Rows.Add( "user.number", "LIKE", "f0", "AND", "System.String" );
        filters.Rows.Add( "user.name", "!=", "李四", "AND", "System.String" );
        orders.Rows.Add( "user.number", "DESC" );
        Ok( dialog ).PerformClick();
        Assert.Equal( DialogResult.OK, dialog.DialogResult );
        where = dialog.SqlWhere; order = dialog.SqlOrderBy;
        // A view without parameter columns gives no procedure.
        Assert.Null( dialog.Procedure );
      }
      Assert.Equal( "( [user].[number] LIKE '%f0%' ) AND ( [user].[name] != '李四' )", Clean( where ) );
      Assert.Equal( "user.number DESC", order );
      // Running the generated text through Find on t_pick checks it against real rows: f02 fails
      // the name condition, so only f01 comes back.
      DataTable found = new ActiveRecordset( "t_pick" ).Find( new JSONObject().put( "condition", where ).put( "order", order ) ).Tables[0];
      Assert.Equal( new object[] { "f01" }, found.Rows.Cast<DataRow>().Select( r => r["number"] ).ToArray() );

      // The view's dialog opens again with the conditions last entered.
      using ( var again = new FilterDialog( "t_users_filter" ) ) {
        // This dialog is never shown; its two rows are the two conditions confirmed above.
        var panel = again.Controls.OfType<DefaultFilterPanel>().Single();
        Assert.Equal( 2, ( (DataTable)( (global::DevExpress.XtraGrid.GridControl)panel.Controls.Find( "gridWhere", true ).Single() ).DataSource ).Rows.Count );
      }
    }

    [Fact]
    public void TheReportPanelAsksOneValuePerFieldAndOperator()
    {
      using ( var dialog = new FilterDialog( "t_users_report" ) ) {
        dialog.Show();
        // The report panel lists each field once per operator, so name's '>=,<=' becomes two rows
        // and the four captions read number, name from, name to, and locked.
        var panel = dialog.Controls.OfType<ReportFilterPanel>().Single();
        var grid = (C1FlexGrid)panel.Controls.Find( "flexGrid", true ).Single();
        var rows = (DataTable)grid.DataSource;
        Assert.Equal( new[] { "编号", "名称(从)", "名称(至)", "锁定" }, rows.Rows.Cast<DataRow>().Select( r => r["caption"] ).ToArray() );
        // FlexGrid row 0 is the header, so grid Rows[1] is number and Rows[4] is locked, while the
        // DataTable rows are counted from 0.
        Assert.IsType<MultiGrid>( grid.Rows[1].Editor );                         // lookup: pick from the view t_pick
        Assert.Equal( "否", grid.Rows[4].DataMap["False"] );                     // valuelist: its items
        Ok( dialog ).PerformClick();
        Assert.Equal( DialogResult.None, dialog.DialogResult );                  // 编号 must be given
        // The values column holds what the user types. Row 2 (name to) stays empty and is left out
        // of the WHERE, and 'False' on the boolean column becomes 0.
        rows.Rows[0]["values"] = "f01";
        rows.Rows[1]["values"] = "A";
        rows.Rows[3]["values"] = "False";
        Ok( dialog ).PerformClick();
        Assert.Equal( DialogResult.OK, dialog.DialogResult );
        Assert.Equal( "( [user].[number] = 'f01' ) AND ( [user].[name] >= 'A' ) AND ( [user].[locked] = 0 )", Clean( dialog.SqlWhere ) );
        // The report panel gives an empty ORDER BY.
        Assert.Equal( "", dialog.SqlOrderBy );
      }
    }

    [Fact]
    public void TheMultiGridOfALookupRowPicksTheKeyOfTheClickedRow()
    {
      MultiGrid picker;
      // The lookup editor is taken from the dialog and then used on a form of its own after the
      // dialog is disposed.
      using ( var dialog = new FilterDialog( "t_users_report" ) ) {
        var grid = (C1FlexGrid)dialog.Controls.OfType<ReportFilterPanel>().Single().Controls.Find( "flexGrid", true ).Single();
        picker = (MultiGrid)grid.Rows[1].Editor;
      }
      using ( var form = new Form() ) {
        form.Controls.Add( picker );
        form.Show();
        // The typed text becomes the search keyword, and 'f0' matches both users.
        picker.Text = "f0";
        string[] listed = null;
        // OnDropDown has not returned while the list is open, so the list is read and clicked from
        // a timer tick. The tick does nothing until a visible list grid exists, then stops the
        // timer.
        var timer = new Timer { Interval = 50 };
        timer.Tick += delegate {
          // The list is the first visible FlexGrid on any open form.
          C1FlexGrid list = Application.OpenForms.Cast<Form>().SelectMany( f => f.Controls.OfType<C1FlexGrid>() ).FirstOrDefault( g => g.Visible );
          if ( list == null ) return;
          timer.Stop();
          // Row 0 is the header, so the data rows run from 1 to Count - 1.
          listed = Enumerable.Range( 1, list.Rows.Count - 1 ).Select( r => list.GetData( r, "number" ) + " " + list.GetData( r, "name" ) ).ToArray();
          // Selecting row 2 picks the second listed user, f02. The protected OnClick is invoked by
          // reflection as the click that copies that row's key into the picker.
          list.Select( 2, 1 );
          typeof( Control ).GetMethod( "OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( list, new object[] { EventArgs.Empty } );
        };
        timer.Start();
        typeof( MultiGrid ).GetMethod( "OnDropDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).Invoke( picker, new object[] { EventArgs.Empty } );
        timer.Dispose();
        Assert.Equal( new[] { "f01 张三", "f02 李四" }, listed );   // the typed text is the keyword
        Assert.Equal( "f02", picker.Text );
      }
    }

    [Fact]
    public void ThisPeriodIsTheCurrentPeriodOfTheCalendar()
    {
      var config = ServiceRepository.Instance.GetService<IConfigService>();
      // The current year and period are set in config, and a period row with matching year and
      // period is saved. THIS PERIOD then runs from that row's start_on up to the day after its
      // end_on, with < on the upper bound so that the whole last day is included.
      config.Set( "Period.CurrentYear", "2030" );
      config.Set( "Period.CurrentPeriod", "2" );
      var periods = new ActiveRecordset( "period" );
      DataRow row = periods.New();
      row["year"] = 2030; row["period"] = 2; row["start_on"] = new DateTime( 2030, 2, 1 ); row["end_on"] = new DateTime( 2030, 2, 28 );
      periods.Add( row );
      periods.Save();
      var filter = new JSONArray().put( new JSONObject().put( "column", "bill.date" ).put( "operate", "THIS PERIOD" ).put( "values", new JSONArray() ).put( "sysType", "System.DateTime" ) );
      // The expected dates use the current culture's short date format, so the generator's output
      // has to match that format.
      Assert.Equal( $"( ([bill].[date] >= '{new DateTime( 2030, 2, 1 ).ToShortDateString()}') and ([bill].[date] < '{new DateTime( 2030, 3, 1 ).ToShortDateString()}') )",
        Clean( SqlFactory.GenerateWhere( filter ) ) );
    }
  }
}
