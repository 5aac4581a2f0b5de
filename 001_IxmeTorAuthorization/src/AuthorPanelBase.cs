using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace IxmeTor.Authorization
{
	/// <summary>
	/// Base of the panels the Authorization view shows: the view passes the record commands to the
	/// panel on top, which works on its selected row. Icons share the panel's image list.
	/// </summary>
	internal class AuthorPanelBase : UserControl
	{
		readonly Hashtable imageIndex = new Hashtable();
		protected ImageList imageList = new ImageList();

		/// <summary>Raised when the panel has saved a change.</summary>
		public event EventHandler DirtyChanged;

		public virtual DataRow SelectedRow {
			get { return null; }
			set { }
		}

		public virtual void RefreshData() { }

		/// <summary>Panels call this after they deleted the selected row.</summary>
		public virtual bool DeleteRecord() { return true; }

		public virtual void NewRecord() { }

		public virtual void EditRecord() { }

		protected void OnDirtyChanged(object sender, EventArgs e)
		{
			if (DirtyChanged != null)
				DirtyChanged(sender, e);
		}

		/// <summary>Each Image object is added once; later calls give its index.</summary>
		protected int GetImageIndexFromImageList(Image image)
		{
			if (imageIndex[image] == null) {
				imageList.Images.Add(image);
				imageIndex[image] = imageList.Images.Count - 1;
			}
			return (int)imageIndex[image];
		}
	}
}
