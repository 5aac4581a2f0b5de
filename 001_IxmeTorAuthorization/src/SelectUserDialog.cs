/*
 * Builds a picker form from the embedded SelectUser.xfrm resource. It fills the list with every
 * user row whose id is not 0, one item per row showing number, name and note. Items whose locked
 * column is true get the lock icon. Callers read SelectedItems after OK and cast each item's Tag
 * back to the user DataRow.
 */
using System.Data;
using System.Windows.Forms;

using Framework.ActiveRecord;
using Framework.Base.Gui.XmlForms;
using Framework.Kernel;

namespace IxmeTor.Authorization
{
	/// <summary>
	/// Picks users (RoleDialog's members): lists every user; each item's Tag is its row of model
	/// "user". A double-click or OK confirms the selection.
	/// </summary>
	class SelectUserDialog : XmlFormBase
	{
		public SelectUserDialog()
		{
			SetupFromXmlStream(GetType().Assembly.GetManifestResourceStream("IxmeTor.Authorization.Resources.SelectUser.xfrm"));
			// The [id]<>0 condition leaves the user with id 0 out of the list.
			DataTable dt = new ActiveRecordset("user").Find("[id]<>0").Tables["user"];
			ListView listView = (ListView)xmlLoader.Get("listViewUserList");
			listView.BeginUpdate();
			foreach (DataRow row in dt.Rows) {
				ListViewItem item = new ListViewItem(new string[] { row["number"].ToString(), row["name"].ToString(), row["note"].ToString() });
				item.Tag = row;
				// The (bool) cast needs locked to hold a boolean; a DBNull value there would
				// throw.
				item.ImageIndex = xmlLoader.GetImageIndexFromImageList(ResourceService.GetBitmap((bool)row["locked"] ? "Icon.16x16.User.Lock" : "Icon.16x16.User"));
				listView.Items.Add(item);
			}
			// The image list is assigned after the items are added, inside the same
			// BeginUpdate/EndUpdate pair, so the list is drawn once.
			listView.SmallImageList = xmlLoader.ImageList;
			listView.EndUpdate();
		}

		public ListView.SelectedListViewItemCollection SelectedItems {
			get { return ((ListView)xmlLoader.Get("listViewUserList")).SelectedItems; }
		}

		protected void OnSelected(object sender, MouseEventArgs e)
		{
			// Setting DialogResult closes the modal form with OK even when nothing is selected, so
			// callers may get an empty SelectedItems.
			DialogResult = DialogResult.OK;
		}
	}
}
