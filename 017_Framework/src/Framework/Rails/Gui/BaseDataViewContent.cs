using System.Windows.Forms;
using Framework.Base.Gui;

namespace Framework.Rails.Gui
{
  /// <summary>
  /// Workbench window of the master data (base data) maintenance screen: category tree, list and editor of one base-data table; its title finds it again (ViewService).
  /// </summary>
  public class BaseDataViewContent : AbstractViewContent
  {
    readonly BaseDataCatalog _rootView;

    public BaseDataViewContent(string sqlTable, string listView, string editView, string caption, int classTypeID)
    {
      TitleName = caption;
      _rootView = new BaseDataCatalog(sqlTable, listView, editView, caption, classTypeID);
    }

    public override Control Control { get { return _rootView; } }
  }
}
