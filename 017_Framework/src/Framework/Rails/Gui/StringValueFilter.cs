/*
 * Resolves a display string for a wrapped object. A value in square brackets is replaced by the
 * text of the object's property with that name. Every result, bracketed or not, then goes through
 * StringParser.Parse.
 */
using System;
using System.Reflection;

using Framework.Base.Gui;
using Framework.Base.Gui.XmlForms;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    public class StringValueFilter : IStringValueFilter
    {
        private object obj;

        public StringValueFilter(object obj)
        {
            this.obj = obj;
        }

        public string GetFilteredValue(string originalValue)
        {
            string oValue = originalValue;

            if (oValue.StartsWith("[") && oValue.EndsWith("]"))
            {
                // Strips the brackets, so "[Code]" reads property Code of obj. A property holding
                // null converts to an empty string.
                oValue = oValue.Substring(1, oValue.Length -2);

                PropertyInfo pi = obj.GetType().GetProperty(oValue);

                if (pi != null)
                {
                    oValue = Convert.ToString(pi.GetValue(obj,null));
                }
                else
                {
                    // An unknown name, including the empty one from "[]", throws instead of
                    // returning the text.
                    throw new Exception("Cann't find the object's property '"+oValue + "' in the " + obj.ToString());
                }
            }

            return StringParser.Parse(oValue);
        }
    }
}
