using System.Reflection;
using System.Windows.Forms;
using Enterprise.Tests.Database;
using Framework;
using Framework.ClientComponents;
using Framework.Rails.Gui.Controls;
using Nii.JSON;
using Xunit;

namespace Enterprise.Tests.DevExpress
{
  // 017's number box (a ButtonEdit of the stand-in) looks up what is typed into it in its view's
  // dataset, keeps the record's value and shows its display text, as the card views use it.
  [Collection( "Kernel" )]
  public class NumberEditorTests : IClassFixture<AccountSetTests.AccountSet>
  {
    public NumberEditorTests( AccountSetTests.AccountSet accountSet )
    {
      ServiceRepository.Instance.GetService<ICompanyService>().Connect( accountSet.Number );
    }

    [Fact]
    public void TheNumberBoxKeepsTheRecordTypedIntoItAndDropsItWhenCleared()
    {
      var edit = new XButtonEdit { View = new JSONObject().put( "dataset", "user" ).put( "viewcondition", "[id] > 0" ), DisplayMember = "name", ValueMember = "number" };
      int changed = 0;
      edit.ValueChanged += ( s, e ) => changed++;
      edit.Text = "dmi";
      typeof( XButtonEdit ).GetMethod( "OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( edit, new object[] { new KeyEventArgs( Keys.Return ) } );

      Assert.Equal( "admin", edit.Value );
      Assert.Equal( "Administrator", edit.EditValue );
      Assert.Equal( "Administrator", edit.Text );
      Assert.Equal( 1, changed );

      edit.Text = string.Empty;
      Assert.Null( edit.Value );
      Assert.Equal( 1, changed );
    }
  }
}
