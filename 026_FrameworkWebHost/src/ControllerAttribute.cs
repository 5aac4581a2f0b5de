/*
 * Marks a class, at most once, with an optional Name; subclasses do not inherit the attribute, so
 * each must declare its own.
 */
using System;

namespace Framework.WebHost
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ControllerAttribute : Attribute
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public ControllerAttribute(string name)
        {
            _name = name;
        }
        public ControllerAttribute()
        {

        }
    }        
}
