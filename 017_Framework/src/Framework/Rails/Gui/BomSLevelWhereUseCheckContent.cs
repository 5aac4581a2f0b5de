using System.Text;
using System.Windows.Forms;
using Framework.Base.Gui;

namespace Framework.Rails.Gui
{
  /// <summary>Workbench window of the BOM where-used query for the chosen item groups and item-number range.</summary>
  public class BomSLevelWhereUseCheckContent : AbstractViewContent
  {
    readonly BomSLevelWhereUseCheck _rootView;

    public BomSLevelWhereUseCheckContent(string title, StringBuilder catalogIds, string firstItemNumber, string lastItemNumber)
    {
      TitleName = title;
      _rootView = new BomSLevelWhereUseCheck(catalogIds, firstItemNumber, lastItemNumber);
    }

    public override Control Control { get { return _rootView; } }
  }
}
