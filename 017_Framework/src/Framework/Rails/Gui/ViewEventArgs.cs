/*
 * Event data carrying a payload, a method name and a Cancle flag.
 */
using System;

namespace Framework.Rails.Gui
{
    public class ViewEventArgs : EventArgs
    {
        object _data;
        bool _cancle;
        string _method;

        /// <summary>
        /// The shorter constructors chain to the full one, defaulting the method to an empty string
        /// and Cancle to false.
        /// </summary>
        public ViewEventArgs(object data)
            : this(string.Empty, data, false)
        {

        }

        public ViewEventArgs(object data, bool cancle)
            : this(string.Empty, data, cancle)
        {

        }

        public ViewEventArgs(string method, object data)
            : this(method, data, false)
        {

        }

        public ViewEventArgs(string method, object data, bool cancle)
        {
            this._method = method;
            this._data = data;
            this._cancle = cancle;
        }

        public object Data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        /// <summary>
        /// Read and write, so a handler can change the flag after the event is raised.
        /// </summary>
        public bool Cancle
        {
            get { return this._cancle; }
            set { this._cancle = value; }
        }

        public string Method
        {
            get { return this._method; }
            set { this._method = value; }
        }
    }
}
