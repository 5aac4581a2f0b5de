/*
 * Checks the DropDownControl picker bound to the view t_pick, sharing FilterModels and the users
 * f01 and f02 with the filter tests. Picker puts a new picker on a form that shows name and stores
 * id. List finds the grid on the picker's drop-down form. Id reads a user's id from the account
 * set, so the expectations do not depend on the generated keys.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Enterprise.Tests.FrameworkFilter;
using Framework;
using Framework.ActiveRecord;
using Framework.ClientComponents;
using Framework.Picklist;
using Xunit;

namespace Enterprise.Tests.FrameworkPicklist
{
  // The drop-down picker of card layouts, over the picklist service and the view t_pick (user numbers and names).
  [Collection( "Kernel" )]
  public class PicklistTests : IClassFixture<Database.AccountSetTests.AccountSet>, IClassFixture<FilterModels>
  {
    public PicklistTests( Database.AccountSetTests.AccountSet accountSet, FilterModels models )
    {
      ServiceRepository.Instance.GetService<ICompanyService>().Connect( accountSet.Number );
      FilterModels.Users();
    }

    static DropDownControl Picker( Form form )
    {
      // DisplayMember decides the text the picker shows, and ValueMember decides what EditValue
      // holds.
      var picker = new DropDownControl { View = FilterModels.Rails.Get( "view", "t_pick" ), DisplayMember = "name", ValueMember = "id" };
      form.Controls.Add( picker );
      return picker;
    }

    /// <summary>
    /// Single makes the test fail if the drop-down form ever holds more than one FlexGrid, or none.
    /// </summary>
    static C1FlexGrid List( DropDownControl picker ) => picker.DropDownForm.Controls.OfType<C1FlexGrid>().Single();

    /// <summary>
    /// The number is pasted into the condition as it stands; only the seeded numbers f01 and f02
    /// are passed.
    /// </summary>
    static object Id( string number ) => new ActiveRecordset( "t_pick" ).Find( "[number]='" + number + "'" ).Tables[0].Rows[0]["id"];

    [Fact]
    public void APickerWithAStoredIdListsThatRecordAndAClickedRowSetsTextAndId()
    {
      using ( var form = new Form() ) {
        DropDownControl picker = Picker( form );
        form.Show();
        // With only the id set, opening the list shows just that record instead of every user.
        picker.EditValue = Id( "f02" );   // as a card sets it: the id only
        picker.OpenDropDown();
        C1FlexGrid list = List( picker );
        Assert.Equal( new object[] { "李四" }, Enumerable.Range( 1, list.Rows.Count - 1 ).Select( r => list.GetData( r, "name" ) ).ToArray() );

        picker.DropDownForm.Hide();
        var other = Picker( form );
        // EditValue is cleared so that the typed Value drives the search; '张' matches only f01's
        // name, which gives the header row plus one data row.
        other.EditValue = "";
        other.Value = "张";               // typed text: the keyword
        other.OpenDropDown();
        list = List( other );
        Assert.Equal( 2, list.Rows.Count );
        // Row 1 is the first data row. The click sets both the text and the id, and it closes the
        // drop-down.
        list.Select( 1, 1 );
        typeof( Control ).GetMethod( "OnClick", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( list, new object[] { EventArgs.Empty } );
        Assert.Equal( new[] { "张三", Id( "f01" ) }, new[] { other.Value, other.EditValue } );
        Assert.False( other.DroppedDown );
      }
    }

    [Fact]
    public void ABoundRowSetsTextAndIdByTheModelRules()
    {
      using ( var form = new Form() ) {
        DropDownControl picker = Picker( form );
        // The field bill.user_id binds the picker to the bill row, which supplies the id from
        // user_id and the text from user_name.
        picker.ModelDataSet = "{ control: { field: 'bill.user_id', propertys: { DisplayMember: 'name', ValueMember: 'id' } } }";
        var bill = new DataTable( "bill" );
        bill.Columns.Add( "user_id", typeof( int ) );
        bill.Columns.Add( "user_name", typeof( string ) );
        bill.Rows.Add( 7, "王五" );
        picker.DataSource = bill;
        Assert.Equal( new object[] { "王五", 7 }, new[] { picker.Value, picker.EditValue } );
        picker.EditValue = "";             // clearing the id clears the text
        Assert.Equal( DBNull.Value, picker.Value );
      }
    }
  }
}
