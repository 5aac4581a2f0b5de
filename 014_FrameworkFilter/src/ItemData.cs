/*
 * Pairs a display caption with a string key in Number and a typed Value. ToString returns the
 * caption, so list controls display it directly. Caption and Number start as empty strings and
 * stay non-null unless null is assigned.
 */
namespace Framework.Filter
{
    public class ItemData<T>
    {
        private string _caption = string.Empty;
        private string _number = string.Empty;
        private T _value;

        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }
        
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        
        public T Value
        {
            get { return _value; }
            set { _value = value; }
        }
        
        public ItemData()
        {
        }

        public ItemData(string caption, T value, string number)
        {
            _caption = caption;
            _value = value;
            _number = number;
        }

        public ItemData(string caption, T value)
            : this(caption, value, string.Empty)
        {
        }

        /// <summary>
        /// Number stays empty and Value keeps its type's default.
        /// </summary>
        public ItemData(string caption)
        {
            _caption = caption;
        }

        public override string ToString()
        {
            return _caption;
        }
    }
}
