/*
 * Carries one placeholder from TextParser to its Request handler: Prefix and Code identify it, and
 * the handler sets Value. Value starts null, and in ActionRuntime stays null for prefixes other
 * than "@", "@@" and "<%=".
 */
using System;

namespace Framework.WebHost
{
    internal class ParserEventArgs : EventArgs
    {
        #region private fields
        private string _value;
        private string _code;
        private string _prefix;
        #endregion
        #region internal
        internal string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        internal string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        internal string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        internal ParserEventArgs(string code, string prefix)
        {
            _code = code;
            _prefix = prefix;
        }
        #endregion
    }
}
