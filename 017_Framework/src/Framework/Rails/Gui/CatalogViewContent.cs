/*
 * Wraps one Catalog control, created in the constructor, as view content for the hosting
 * framework.
 */
using System.Windows.Forms;
using Framework.Base.Gui;
using Framework.Rails.Gui;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
  class CatalogViewContent: AbstractViewContent
  {
    Catalog _rootView;
    public CatalogViewContent()
    {
      this.TitleName = "辅助资料管理";
      _rootView = new Catalog();
    }

    public override Control Control
    {
      get
      {
        return _rootView;
      }
    }
    public override Control ActiveControl
    {
      get
      {
        // The active control is taken from the right-hand split container only.
        return this._rootView.splitContainerRight.ActiveControl;
      }
    }

  }
}
