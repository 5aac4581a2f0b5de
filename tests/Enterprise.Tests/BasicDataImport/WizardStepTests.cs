using System.Windows.Forms;
using Ixmetor.BasicDataImport.Gui;
using TSWizards;
using Xunit;

namespace Enterprise.Tests.BasicDataImport
{
  // The import wizard's steps: registered by name, shown from its first step.
  [Collection( "Kernel" )]   // WinForms windows are shown: run one at a time with the other UI tests
  public class WizardStepTests
  {
    static void Click( Form f, string button ) => ( (Button)f.Controls[button] ).PerformClick();

    [Fact]
    public void ImportWizardOpensOnItsFirstStep()
    {
      using ( var f = new BasicDataImportWizardForm() ) {
        f.Show();
        BaseStep first = f.GetStep( "DataImportWizardStep1" );
        Assert.IsAssignableFrom<BaseExteriorStep>( first );
        Assert.NotNull( first.Parent );
        Assert.Same( f, first.Wizard );
        Assert.Same( f, f.GetStep( "DataImportWizardStep3" ).Wizard );
        Assert.False( f.Controls["back"].Enabled );
        Assert.Equal( "下一步 >", f.Controls["next"].Text );
        Click( f, "cancel" );
        Assert.Equal( DialogResult.Cancel, f.DialogResult );
        Assert.False( f.Visible );
      }
    }
  }
}
