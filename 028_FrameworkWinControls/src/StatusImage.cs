/*
 * A RibbonItem whose Image shows the currently selected item of a bound list. DataSource supplies
 * the items, ValueMember names the property read as an item's value, and DisplayMember names the
 * property read as its Image. A selection can change in three ways: assigning DataSource picks the
 * first item, setting Value picks the first item with that value, and a click with
 * ClickChangeState true steps to the next item. Each of these raises StatusChanged with the old
 * and new values before Image is updated. selectedIndex records the current position so that
 * clicks can cycle through the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
namespace Framework.WinControls
{
	/// <summary>
	/// StatusImage ‘ªØ–Õ¿©’πSearchBoxøÿº˛
	/// </summary>
	public class StatusImage : RibbonItem
	{		
		#region Ω¿Ω”I
		private System.ComponentModel.IContainer components = null;
		private string displayMember = "Image";
		private string valueMember = "Value";
		private object dataSource = null;
		private bool clickChangeState = false;
		private object selectedItem;
		private int selectedIndex = -1;
		#endregion

		#region ππ‘Ï∫Ží∑ª
		public StatusImage()
		{
			InitializeComponent();
		}
		public StatusImage(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
        }		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region Õ‚‘∆Ù
		public bool ClickChangeState
		{
			get{return clickChangeState;}
			set{clickChangeState = value;}
		}
		public string ValueMember
		{
			get{return valueMember;}
			set
			{
				if(value == null)
					value = "";
				valueMember = value;
			}
		}
		public string DisplayMember
		{
			get{return displayMember;}
			set{displayMember = value;}
		}
		public object DataSource
		{
			get{return dataSource;}
			set
			{
				// Accepts null, an IList or an IListSource. Anything else throws before any field
				// changes.
				if(value != null && !(value is System.Collections.IList) && !(value is System.ComponentModel.IListSource))
					throw new System.ArgumentException("Bad DataSource For ComplexBinding");
				if(dataSource != value)
				{
					dataSource = value;
					System.Collections.IList list = value as System.Collections.IList;
					// The first item is taken only from an IList, so an IListSource source gives
					// null here.
					object v = (list != null && list.Count > 0) ? list[0] : null;
					// This also fires when both are null: for example, binding an empty list while
					// nothing is selected raises StatusChanged with null old and new values.
					if(selectedItem == null || !selectedItem.Equals(v))
					{
						// The old value has to be read before selectedItem is replaced.
						object old = GetPropertyValue(selectedItem, valueMember);
						selectedItem = v;
						OnStateChanged(new StatusEventArgs(old, GetPropertyValue(v, valueMember)));
						if(selectedItem != null)
							this.Image = (Image)GetPropertyValue(selectedItem, displayMember);
						selectedIndex = 0;
					}
				}
			}
		}
		public object SelectedItem
		{
			get{return selectedItem;}
			set{selectedItem = value;}
		}
		public object Value
		{
			get
			{
				// Without a DataSource this gives null, even if SelectedItem was assigned
				// directly.
				if(selectedItem != null && dataSource != null)
					return GetPropertyValue(selectedItem, valueMember);
				return null;
			}
			set
			{
				if(dataSource != null)
				{
					string member = valueMember;
					if (string.IsNullOrEmpty(member))
						throw new System.InvalidOperationException("Empty\u3000ValueMember\u3000In\u3000Setting\u3000SelectedValue");
					// Find stores the match's position in selectedIndex. A value with no match
					// selects null, and a null value throws.
					object v = Find(value);
					if(selectedItem == null || !selectedItem.Equals(v))
					{
						object old = GetPropertyValue(selectedItem, valueMember);
						selectedItem = v;
						OnStateChanged(new StatusEventArgs(old, GetPropertyValue(v, valueMember)));
						if(selectedItem != null)
							this.Image = (Image)GetPropertyValue(selectedItem, displayMember);
					}
				}
			}
		}
		#endregion

		#region Õ‚‘∆Ù
		/// <summary>
		/// Finds the named property by name, ignoring case, and returns its value. It returns item
		/// itself when item is null, the field is empty, no such property exists, or reading it
		/// throws. A null field throws, because its Length is read outside the try.
		/// </summary>
		public object GetPropertyValue(object item, string field)
		{
            if (item != null && field.Length > 0)
			{
				try
				{
					PropertyDescriptor descriptor = TypeDescriptor.GetProperties(item).Find(field, true);
					if (descriptor != null)
						item = descriptor.GetValue(item);
				}
				catch{}
			}
			return item;
		}
        /// <summary>
        /// ≤È’“∂‘œÛ
        /// </summary>
        /// <param name="key">KeyValue</param>
        /// <returns>∂‘œÛ</returns>
        internal object Find(object key)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            int i = 0;
            // Walks the IList, or the list an IListSource gives.
            foreach (object v in GetList())
            {
                if (key.Equals(GetPropertyValue(v, valueMember)))
                {
                    selectedIndex = i;
                    return v;
                }
                i++;
            }
            return null;
        }
        private System.Collections.IList GetList()
        {
            System.Collections.IList list = dataSource as System.Collections.IList;
            if (list == null && dataSource is IListSource)
                list = ((IListSource)dataSource).GetList();
            return list;
        }
		#endregion

		#region ¬º˛StatusChanged
		public event StatusEventHandler StatusChanged;
		#endregion

		#region ¬º˛¥¶¿Ì£“Virtual£“Override
		protected virtual void OnStateChanged(StatusEventArgs e)
		{
			if (this.StatusChanged != null) StatusChanged(this, e);
		}
		/// <summary>
		/// Example: with 3 items, index 2 wraps to 0, and the starting index of -1 moves to 0.
		/// Setting Value then reselects through Find, which takes the first item with that value,
		/// so duplicate values reset the index to the first of them.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			System.Collections.IList list = GetList();
			if(clickChangeState && list != null && list.Count > 0)
			{
				if((selectedIndex = selectedIndex + 1) >= list.Count)
					selectedIndex = 0;
				object v = list[selectedIndex];
				this.Value = GetPropertyValue(v,valueMember);
			}
			base.OnClick (e);
		}

		#endregion

	}
}
