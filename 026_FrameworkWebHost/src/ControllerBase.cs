/*
 * Loads a controller's saved settings, hands each action its own property dictionary, and writes
 * marked properties back when the object is finalized. The constructor reads the stored JSON
 * object for Name from ControllersSetting into _hash. Keys of the form "action#prop_" are grouped
 * into one JSONObject per action, and "@@..._" keys are kept at the top level. Properties finds
 * the calling action by walking the stack and returns that action's dictionary. The finalizer does
 * the reverse grouping, merges the result into the stored setting and saves it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Nii.JSON;
using System.Diagnostics;
using System.Windows.Forms;

namespace Framework.WebHost
{
    public abstract class ControllerBase : IController
    {
        /// <summary>
        /// Shared by the constructor, Properties and the finalizer: action name to that action's
        /// JSONObject, or an "@@" key to its raw value.
        /// </summary>
        IDictionary _hash = new  Hashtable();
        public string Name
        {
            get
            {
                // Uses the class name unless ControllerAttribute supplies a non-null Name, then
                // lowercases it; a class Home with no attribute gives "home".
                Type t = this.GetType();           
                string name = t.Name;
                if (Attribute.IsDefined(t, typeof(ControllerAttribute)))
                {                    
                    ControllerAttribute attribute = Attribute.GetCustomAttribute(t,typeof(ControllerAttribute)) as ControllerAttribute;
                    if (attribute.Name != null) name = attribute.Name;
                }
                return name.ToLower();
            }
        }
        public IDictionary Properties
        {
            get
            {                
                // Frames run from innermost outward, so the nearest method that carries
                // ActionAttribute and is declared on this type or one of its base types wins; it
                // must therefore be read from inside the action method itself.
                StackTrace trace=new StackTrace(true);
                for (int i = 0; i <trace.FrameCount; i++)
                 {
                     StackFrame frame = trace.GetFrame(i);
                     System.Reflection.MethodBase method = frame.GetMethod();
                     if ((method.DeclaringType == this.GetType() ||
                         this.GetType().IsSubclassOf(method.DeclaringType)) &&
                         Attribute.IsDefined(method, typeof(ActionAttribute)))
                     {
                         ActionAttribute action = Attribute.GetCustomAttribute(method, typeof(ActionAttribute)) as ActionAttribute;
                         string key = action.Name ?? method.Name;
                         // The first request for an action creates an empty JSONObject under the
                         // attribute name, or the method name if the attribute has none, so every
                         // action gets an entry.
                         if (!_hash.Contains(key))  _hash[key] = new JSONObject();
                         return (_hash[key] as JSONObject).getDictionary();
                     }   
                 }
                 // Without any action of this controller on the stack, the whole map is returned.
                 return _hash;
            }
        }
        public HtmlElementCollection Elements
        {
            get
            {
                WebBrowser browser = WebHost.Instance.CurrentBrowser;
                // Null while no document is loaded.
                if(browser.Document ==null) return null;
                return browser.Document.All;
            }
        }

        public ControllerBase()
        {            
            JSONObject values = ControllersSetting.GetProperty(Name);
            // An empty stored object is removed from the settings instead of being kept.
            if (values.Count == 0)
            {
                ControllersSetting.RemoveProperty(Name);
            }
            else
            {
                for (int i = 0; i < values.Count; i++)
                {
                    // The int indexer yields the i-th key name, which then indexes the value.
                    string key = values[i];
                    // Only keys ending in "_" are loaded. "link_to#text_" becomes property "text_"
                    // of action "link_to". A '#' at position 0, or no '#' at all, skips the key
                    // unless it starts with "@@".
                    if (key.EndsWith("_"))
                    {
                        if (key.StartsWith("@@")) _hash[key] = values[key];
                        else if (key.IndexOf('#') > 0)
                        {
                            string _key = key.Substring(0, key.IndexOf('#'));                            
                            if (!_hash.Contains(_key))
                            {
                                _hash[_key] = new JSONObject();
                            }
                            (_hash[_key] as JSONObject).put(key.Substring(key.IndexOf('#') + 1), values[key]);
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Nothing is stored unless at least one "_"-suffixed key exists. Saved values are merged
        /// over the existing stored object rather than replacing it. This runs only when the
        /// garbage collector finalizes the instance.
        /// </summary>
        ~ControllerBase()
        {
            JSONObject save = null;
            foreach (object obj in _hash.Keys)
            {
                string key = obj as string;
                if (key == null) continue;
                object value = _hash[key];
                if (key.StartsWith("@@"))
                {
                    if (key.EndsWith("_"))
                    {
                        if (save == null) save = new JSONObject();
                        save[key] = value;
                    }    
                }
                else if (value is JSONObject)
                {                    
                    foreach (object _obj in (value as JSONObject).getDictionary().Keys)
                    {
                        string _key = _obj as string;
                        // Keys starting with "@@" inside an action's object are never written
                        // back.
                        if (_key != null && _key.EndsWith("_") && !_key.StartsWith("@@"))
                        {
                            if (save == null) save = new JSONObject();
                            save[key + "#" + _key] = (value as JSONObject).opt(_key);
                        }
                    }
                }
            }
            if (save != null)
            {
                ControllersSetting.SetProperty(Name, ControllersSetting.GetProperty(Name).Merge(save));
                ControllersSetting.Save(); 
            }                                    
        }
    }
}
