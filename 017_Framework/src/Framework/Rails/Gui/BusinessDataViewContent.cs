using System.Windows.Forms;
using Framework.Base.Gui;

namespace Framework.Rails.Gui
{
  /// <summary>
  /// Workbench window of the price-list (business data) maintenance screen of one table; its title finds it again (ViewService).
  /// </summary>
  public class BusinessDataViewContent : AbstractViewContent
  {
    readonly BusinessDataCatalog _rootView;

    public BusinessDataViewContent(string sqlTable, string listView, string editView, string caption, int classTypeID)
    {
      TitleName = caption;
      _rootView = new BusinessDataCatalog(sqlTable, listView, editView, caption, classTypeID);
    }

    public override Control Control { get { return _rootView; } }
  }
}
