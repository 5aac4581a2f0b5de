using System;
using System.Data;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// Auxiliary data ("辅助资料"): the kinds (subMesType) on the left, the records of the chosen kind
    /// in the "subMessage" list view on the right.
    /// </summary>
    public class Catalog : UserControl
    {
        public SplitContainer splitContainerRight = new SplitContainer { Dock = DockStyle.Fill };
        readonly ListBox types = new ListBox { Dock = DockStyle.Fill, DisplayMember = "name", ValueMember = "id" };
        readonly CatalogList list = new CatalogList { Dock = DockStyle.Fill };

        public Catalog()
        {
            splitContainerRight.Panel1.Controls.Add(types);
            splitContainerRight.Panel2.Controls.Add(list);
            Controls.Add(splitContainerRight);
            types.DataSource = ActiveRecordset.ExecuteDataSet("SELECT id, name FROM subMesType ORDER BY id").Tables[0];
            types.SelectedIndexChanged += delegate { Open(); };
            Open();
        }

        void Open()
        {
            DataRowView kind = types.SelectedItem as DataRowView;
            if (kind != null) list.Show("subMessage", new JSONObject().put("typeID", Convert.ToInt32(kind["id"])).put("type_id", Convert.ToInt32(kind["id"])));
        }
    }
}
