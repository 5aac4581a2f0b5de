/*
 * Holds one list entry: it shows a fixed text built from a number and a name, and carries an
 * integer id and an optional tag.
 */
namespace IxmeTor.Authorization
{
    class ListBoxItem
    {
        private int id;
        private string text;
        private object tag;
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public ListBoxItem(int id, string number, string name)
        {
            // The display text is fixed here and cannot change. For example, number "007" and name
            // "Li" display as "007(Li)".
            text = string.Format("{0}({1})", number, name);
            this.id = id;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
