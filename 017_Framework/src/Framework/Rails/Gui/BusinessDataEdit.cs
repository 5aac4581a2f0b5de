/*
 * Catalog editor that, when a row is added and the Parameter has type_id, copies that integer into
 * the row's type_id column.
 */
namespace Framework.Rails.Gui
{
    using System.Data;

    public class BusinessDataEdit : CatalogEdit
    {
        protected override void OnAdded(object sender, ViewEventArgs e)
        {
            base.OnAdded(sender, e);
            DataRow dr = e.Data as DataRow;
            if (dr != null && Parameter.has("type_id"))
            {
                dr["type_id"] = Parameter.optInt("type_id");
            }
        }
    }
}
