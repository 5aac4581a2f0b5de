using Nii.JSON;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// The record card of a base-data editor (view type "catalogedit"), moving over the ids of the
    /// list it was opened from.
    /// </summary>
    public class CatalogEdit : CardView
    {
        public JSONArray NavItemIds { set { navBillIds = value; } }

        public void OpenStartRecord() { OpenStartBill(); }

        public void OpenPreviousRecord() { OpenPreviousBill(); }

        public void OpenNextRecord() { OpenNextBill(); }

        public void OpenEndRecord() { OpenEndBill(); }
    }
}
