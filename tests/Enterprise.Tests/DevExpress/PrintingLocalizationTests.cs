using System;
using System.IO;
using DevExpress.Localization;
using DevExpress.XtraPrinting.Localization;
using Framework.Kernel;
using Xunit;

namespace Enterprise.Tests.DevExpress
{
  // 006's print-preview localizer, made active the way Report.Preview() (017) does it, answers the
  // preview texts from the resource store.
  [Collection( "Kernel" )]
  public class PrintingLocalizationTests
  {
    [Fact]
    public void PreviewTextsComeFromTheResourceStoreOnceTheProjectLocalizerIsActive()
    {
      string dir = Path.Combine( Path.GetTempPath(), "dx-tests-" + Guid.NewGuid().ToString( "N" ) );
      Directory.CreateDirectory( dir );
      File.WriteAllText( Path.Combine( dir, "Print.txt" ), "IxmeTor.Print.DevExpress.XtraPrinting.PreviewForm_Caption.Text=打印预览\n" );
      ResourceService.InitializeService( dir );

      PreviewLocalizer.Active = (PreviewLocalizer)new DxperienceXtraPrintingLocalization();

      Assert.IsType<DxperienceXtraPrintingLocalization>( PreviewLocalizer.Active );
      Assert.Equal( "打印预览", PreviewLocalizer.GetString( PreviewStringId.PreviewForm_Caption ) );
      // A key the store lacks reads as the key itself.
      Assert.Equal( "IxmeTor.Print.DevExpress.XtraPrinting.MenuItem_File.Text", PreviewLocalizer.Active.GetLocalizedString( PreviewStringId.MenuItem_File ) );
    }
  }
}
