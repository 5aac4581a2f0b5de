/*
 * Holds a group title and a row filter string, set through either constructor or the properties.
 * The attribute hands type conversion of the item to GroupItemConverter.
 */
using System.ComponentModel ;

namespace Framework.WinControls.ListControl
{
    [TypeConverter(typeof(GroupItemConverter))]
    public class GroupItem
    {
        private string groupTitle;
        private string rowFilter;

        public GroupItem() : base() { }

        public GroupItem(string title, string filter) 
        {
            groupTitle = title;
            rowFilter = filter;
        }

        public string GroupTitle
        {
            set { groupTitle = value; }
            get { return groupTitle; }
        }

        public string RowFilter
        {
            set { rowFilter = value; }
            get { return rowFilter; }
        }
    }
}
