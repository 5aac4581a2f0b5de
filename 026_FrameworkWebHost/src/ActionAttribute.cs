/*
 * Marks a method, at most once, with an optional Name set by constructor or setter; overriding
 * methods inherit the attribute.
 */
using System;

namespace Framework.WebHost
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ActionAttribute : Attribute
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public ActionAttribute()
        {
        }
        public ActionAttribute(string name)
        {
            _name = name;
        }
    }        
}
