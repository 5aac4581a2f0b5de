using System.Windows.Forms;
using Framework.Base.Gui;
using Nii.JSON;

namespace Framework.Rails.Gui
{
  /// <summary>
  /// Workbench window of the BOM maintenance: the BOM list above, and below the multi-level
  /// breakdown of the BOM chosen in it.
  /// </summary>
  public class BOMDataViewContent : AbstractViewContent
  {
    readonly SplitContainer _rootView = new SplitContainer { Orientation = Orientation.Horizontal, Dock = DockStyle.Fill };

    public BOMDataViewContent(string mainListView, string detailListView, string caption)
    {
      TitleName = caption;
      UserControl1 top = new UserControl1 { Dock = DockStyle.Fill }, down = new UserControl1 { Dock = DockStyle.Fill };
      _rootView.Panel1.Controls.Add(top);
      _rootView.Panel2.Controls.Add(down);
      top.RowChanged += delegate(object s, CommonEventArgs<int> e) {
        down.Show(detailListView, new JSONObject().put("rightDownView", true).put("BomID", e.Value));
      };
      top.Show(mainListView, new JSONObject().put("rightTopView", true));
    }

    public override Control Control { get { return _rootView; } }

    public override Control ActiveControl { get { return _rootView.ActiveControl; } }
  }
}
