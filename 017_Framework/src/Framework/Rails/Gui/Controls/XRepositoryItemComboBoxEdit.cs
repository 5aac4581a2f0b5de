/*
 * Exposes a list of ValueListItem objects as the entries of a DevExpress image combo box.
 * Assigning DataSource keeps the list and copies each item's Text and Value into the editor's
 * Items. DisplayMember and ValueMember are stored as plain strings alongside.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using System.Collections;
using DevExpress.XtraEditors.Controls;

namespace Framework.Rails.Gui.Controls
{
    public class XRepositoryItemComboBoxEdit : RepositoryItemImageComboBox
    {
        IList dataSource;

        string displayMember = string.Empty;
        string valueMember = string.Empty;

        /// <summary>
        /// The getter returns the last non-null list assigned; assigning null changes neither the
        /// stored list nor Items.
        /// </summary>
        public IList DataSource
        {
            set 
            {
                if (value != null)
                {
                    this.dataSource = value;
                    // Every element must be a ValueListItem. Each one becomes one combo item, with
                    // Text as the caption and Value as the edit value. Items are appended, so
                    // entries already in Items stay; assigning a three-item list twice gives six
                    // entries.
                    for (int i = 0; i < value.Count; i++)
                    {
                        ValueListItem item = value[i] as ValueListItem;
                        DevExpress.XtraEditors.Controls.ImageComboBoxItem itemCombox = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(item.Text,item.Value);
                        base.Items.Add(itemCombox);
                        
                    }
                    
                }

            }
            get
            {
                
                return this.dataSource;
            }
        }

        public string DisplayMember
        {
            set
            {
                displayMember = value;
            }
            get
            {
                return displayMember;
            }
        }

        public string ValueMember
        {
            set
            {
                this.valueMember = value;
            }
            get
            { 
                return this.valueMember;
            }
        }
    }
}
