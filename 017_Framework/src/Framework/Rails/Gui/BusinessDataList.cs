using System.Windows.Forms;
using Framework.Base.Gui;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    /// <summary>The price-list records of a category (BusinessDataCatalog); edits open a BusinessDataForm.</summary>
    public class BusinessDataList : ItemCatalogList
    {
        public new void ShowEditDialog()
        {
            if (SelectedRow == null) return;
            int id = (int)SelectedRow["id"];
            Item.put("ListItemIds", new JSONArray(ListAllItemIds)).put("id", id);
            using (BusinessDataForm form = new BusinessDataForm(Item.optString("edit_view"), Item))
            {
                form.BusinessDataList = this;
                form.BusinessDataDetailControl.RefreshData(id);
                form.Owner = WorkbenchSingleton.MainForm;
                form.ShowDialog(WorkbenchSingleton.MainForm);
            }
        }
    }
}
