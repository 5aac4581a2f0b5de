using System.Windows.Forms;
using Framework.Base.Gui;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    /// <summary>The price-list records of a category (BusinessDataCatalog); edits open a BusinessDataForm.</summary>
    public class BusinessDataList : ItemCatalogList
    {
        /// <summary>A supplier or customer clicked in the catalogue (businessObjectID: its -id, as p_BaseDataCategoryTree
        /// gives records; a category is >= 0) lists only its prices: the view's businessObjectField names their column.</summary>
        public override void Show(string name, JSONObject parameter)
        {
            string field = RailsService.Get("view", name).optString("businessObjectField");
            if (field != "" && parameter.optInt("businessObjectID") < 0)
                parameter.put("itemGroup_id", 0).put("condition", string.Format("[{0}] = {1}", field, -parameter.optInt("businessObjectID")));
            base.Show(name, parameter);
        }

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
