/*
 * Finds what a point in a ListBar lands on: the up scroll button, the down scroll button, an item,
 * or nothing. Visible scroll buttons are tested first, so they win over an item beneath them. The
 * item search starts at FirstVisibleIndex and takes the first item whose Bounds contain the point,
 * but only inside the bar's client area.
 */
using System.Drawing;

namespace Framework.WinControls.OutlookControl
{
	public class HitInfo
	{
		private HittedObject m_HittedObject = HittedObject.None;
		private Item m_HittedItem = null;

		public HitInfo(Point hitPoint, ListBar outlookBar)
		{
			if (outlookBar.IsUpScrollBtnVisible && outlookBar.UpScrollBtnRect.Contains(hitPoint))
			{
				m_HittedObject = HittedObject.UpScrollButton;
			}
			else if (outlookBar.IsDownScrollBtnVisible && outlookBar.DownScrollBtnRect.Contains(hitPoint))
			{
				m_HittedObject = HittedObject.DownScrollButton;
			}
			else
			{
				for (int i = outlookBar.FirstVisibleIndex; i < outlookBar.Items.Count; ++i)
				{
					Item item = outlookBar.Items[i];
					if (item.Bounds.Contains(hitPoint) && outlookBar.BarClientRect.Contains(hitPoint))
					{
						m_HittedObject = HittedObject.Item;
						m_HittedItem = item;
						break;
					}
				}
			}
		}

		/// <summary>
		/// True only for two item hits on the same Item instance; matching scroll-button or None
		/// hits return false.
		/// </summary>
		public bool Compare(HitInfo hitInfo)
		{
			if (hitInfo == null)
				return false;

			if (hitInfo.HittedObject == this.HittedObject)
			{
				if (hitInfo.HittedObject == HittedObject.Item)
				{
					if (m_HittedItem != null && hitInfo.HittedItem != null && ReferenceEquals(hitInfo.HittedItem, HittedItem))
						return true;
				}
			}

			return false;
		}

		#region Public properties

		public HittedObject HittedObject
		{ get { return m_HittedObject; } }

		public Item HittedItem
		{ get { return m_HittedItem; } }

		#endregion
	}
}
