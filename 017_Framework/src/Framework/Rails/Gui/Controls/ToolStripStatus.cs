/*
 * A drop-down button shows one item from a list data source and enables its menu entries from that
 * item's status. Assigning DataSource selects the first list item. Assigning Value searches the
 * list for the item whose ValueMember property equals the key. Both paths write the chosen item's
 * DisplayMember property into Text, reading properties by name through GetPropertyValue. When the
 * drop-down opens, the selected item's status property decides which menu items are enabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel.Design;
using System.Collections.Generic;

namespace Framework.Rails.Gui.Controls
{
    public class ToolStripStatus : ToolStripDropDownButton, IBindableComponent
    {
        /// <summary>
        /// Container created by InitializeComponent and disposed together with the button.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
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
            this.components = ( ( System.ComponentModel.IContainer ) ( new System.ComponentModel.Container() ) );
        }

        private string displayMember = "Text";
        private string valueMember = "Value";
        private object dataSource = null;
        /// <summary>
        /// Position of the selected item in the list: -1 until DataSource sets it to 0 or Find
        /// records a match.
        /// </summary>
        private int selectedIndex = -1;
        private object selectedItem;

        private BindingContext bindingContext;
        private ControlBindingsCollection dataBindings;

        public ToolStripStatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds the button to the given container before the components container is created.
        /// </summary>
        public ToolStripStatus(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }
        #region IBindableComponent

        public string ValueMember
        {
            get
            {
                return this.valueMember;
            }
            set
            {
                // A null member name is stored as empty. GetPropertyValue then returns items
                // unchanged, and the Value setter throws.
                if (value == null)
                {
                    value = "";
                }
                this.valueMember = value;
            }
        }

        public string DisplayMember
        {
            get
            {
                return this.displayMember;
            }
            set
            {
                this.displayMember = value;
            }
        }

        public object DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                // Only lists and list sources are accepted; anything else throws before the field
                // changes, while null passes through.
                if (value != null)
                {
                    IList list = value as IList;
                    if ((list == null) && !(value is IListSource))
                    {
                        throw new ArgumentException("Bad DataSource For ComplexBinding");
                    }
                }
                // Reassigning the same reference does nothing, so the selection is not reset to
                // the first item.
                if (dataSource != value)
                {
                    dataSource = value;
                    IList items = value as IList;
                    if (items == null && value is IListSource)
                    {
                        items = ((IListSource)value).GetList();
                    }
                    // The first item becomes the selection unless it already equals the current
                    // one. A null data source leaves the selection and Text untouched.
                    object newItem = (items != null) ? items[0] : null;
                    if (items != null && (this.selectedItem == null || !this.selectedItem.Equals(newItem)))
                    {
                        object currentKey = GetPropertyValue(this.selectedItem, this.valueMember);
                        this.selectedItem = newItem;
                        if (this.selectedItem != null)
                        {
                            this.Text = GetPropertyValue(this.selectedItem, this.displayMember).ToString();
                        }
                        this.selectedIndex = 0;
                    }
                }
            }
        }

        public object SelectedItem
        {
            get
            {
                return selectedItem;
            }
            // Sets the item directly, without updating Text or selectedIndex.
            set
            {
                this.selectedItem = value;
            }
        }

        public object Value
        {
            get
            {
                // Returns null until both a data source and a selection exist.
                if (selectedItem != null && dataSource != null)
                {
                    return GetPropertyValue(selectedItem, this.valueMember);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Without a data source the assignment is ignored.
                if (this.dataSource != null)
                {
                    string fieldName = this.valueMember;
                    if (string.IsNullOrEmpty(fieldName))
                    {
                        throw new InvalidOperationException("Empty\u3000ValueMember\u3000In\u3000Setting\u3000SelectedValue");
                    }
                    // Find throws for a null key and returns null when no item matches. No match
                    // clears the selection but keeps the previous Text.
                    object newSelectedItem = Find(value);
                    if (this.selectedItem == null || !this.selectedItem.Equals(newSelectedItem))
                    {
                        object currentKey = GetPropertyValue(this.selectedItem, this.valueMember);
                        this.selectedItem = newSelectedItem; 
                        if (this.selectedItem != null)
                        {
                            this.Text = GetPropertyValue(this.selectedItem, this.displayMember).ToString();
                        }
                    }
                }
            }
        }

        public object GetPropertyValue(object item, string field)
        {
            // Looks up the property by name, ignoring case. For example, an item whose Name is
            // "Bolt" gives "Bolt" for field "name". A null item, an empty field, an unknown
            // property or a failing getter all return the item itself.
            if (item != null && field.Length > 0)
            {
                try
                {
                    PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(item).Find(field, true);
                    if (propertyDescriptor != null)
                    {
                        item = propertyDescriptor.GetValue(item);
                    }
                }
                catch
                {
                }
            }
            return item;
        }

        internal object Find(object key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            int i = 0;
            // Walks the list, or the list source's list, comparing the key by Equals with each
            // item's ValueMember value. The first match wins, and its position is stored in
            // selectedIndex.
            foreach (object curItem in dataSource as IList ?? ((IListSource)dataSource).GetList())
            {
                if (key.Equals(GetPropertyValue(curItem, this.valueMember)))
                    {
                        selectedIndex = i;
                        return curItem;
                    }
                i++;
            }
            return null;
        }

        public BindingContext BindingContext
        {
            get
            {
                // Created on first read when none was assigned.
                if (bindingContext == null)
                {
                    bindingContext = new BindingContext();
                }
                return bindingContext;
            }
            set
            {
                bindingContext = value;
            }
        }

        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (dataBindings == null)
                {
                    // Created on first read and bound to this button.
                    dataBindings = new ControlBindingsCollection(this);
                }
                return dataBindings;
            }
        }
        #endregion
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            // The status property holds comma-separated tags. With "1,3", menu items tagged "1" or
            // "3" are enabled and every other menu item is disabled; non-menu drop-down items keep
            // their state.
            string fstatus = GetPropertyValue(this.SelectedItem, "status").ToString();
            string[] status = fstatus.Split(',');
            List<string> sta = new List<string>(status);
            foreach (ToolStripItem item in this.DropDownItems)
            {
                if (item is ToolStripMenuItem)
                {
                    item.Enabled = sta.Exists(delegate(string match) { return match == item.Tag.ToString(); });
                }
            }
        }
    }
}
