/*
 * Marks methods, at most once each, inherited by overrides, carrying no data.
 */
using System;

namespace Framework.Rails.Gui
{
    [AttributeUsage(AttributeTargets.Method,Inherited=true,AllowMultiple=false)]
    internal class InvokeMethodAttribute : Attribute
    {
        public InvokeMethodAttribute()
        {
        }
    }
}
