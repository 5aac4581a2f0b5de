/*
 * Builds its controls from an embedded XML form resource, then fills a list view with one row per
 * department record, showing number, name and note and keeping each DataRow in the item's Tag.
 * Callers read the chosen rows through SelectedItems, and a mouse handler closes the dialog with
 * OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

using Framework.Base.Gui.XmlForms;
using Framework.Kernel;
using Framework.ActiveRecord;
namespace IxmeTor.Authorization
{
    /// <summary>
    /// 用来选择机构的窗体
    /// </summary>
    class SelectDepatDialog : XmlFormBase
    {
        public SelectDepatDialog()
        {
            // The form must be loaded before RefreshData, which looks up the list view by name.
            SetupFromXmlStream(GetType().Assembly.GetManifestResourceStream("IxmeTor.Authorization.Resources.SelectDept.xfrm"));
            RefreshData();
        }
        public void RefreshData()
        {
            DataTable dt = ((ActiveRecordor)new ActiveRecordset("department")).Find().Tables[0];
            object listView = xmlLoader.Get("listViewUserList");
            // Redraw is suspended while the list is cleared and refilled, then resumed after the
            // loop.
            xmlLoader.Execute(listView, "BeginUpdate", null);
            System.Collections.IList items = (System.Collections.IList)xmlLoader.GetValue(listView, "Items");
            xmlLoader.Execute(items, "Clear", null);
            foreach (DataRow row in dt.Rows)
            {
                ListViewItem item = new ListViewItem(new string[] { row["number"].ToString(), row["name"].ToString(), row["note"].ToString() });
                // Keeping the source row here lets callers get the record back from a selected
                // item.
                item.Tag = row;
                string strMod = "Icon.16x16.Group";
                System.Drawing.Image img = ResourceService.GetBitmap(strMod);
                // A missing bitmap leaves the item without an icon instead of failing.
                if (img != null)
                {
                    item.ImageIndex = xmlLoader.GetImageIndexFromImageList(img);
                }
                items.Add(item);
            }
            xmlLoader.Execute(listView, "EndUpdate", null);
        }
        public System.Collections.IList SelectedItems
        {
            get
            {
                return (System.Collections.IList)xmlLoader.GetValue("listViewUserList", "SelectedItems");
            }
        }
        protected void OnSelected(object sender, MouseEventArgs e)
        {
            // Setting DialogResult closes a modally shown form and reports OK.
            this.DialogResult = DialogResult.OK;
        }
    }
}
