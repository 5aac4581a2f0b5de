/*
 * Keeps each controller's settings as a string in one "controllers" property set, which is loaded
 * once on first use and then cached. JSON values are stored with quotes escaped as &quot; and line
 * breaks removed. Changes stay in memory until Save is called.
 */
using System;
using Framework.Kernel;
using Nii.JSON;

namespace Framework.WebHost
{
	static class ControllersSetting
	{
		static Properties _properties;
		
		internal static Properties Properties{ 
			get {
				if(_properties == null) {
					_properties = PropertyService.Get("controllers", new Properties());
				}
				return _properties;
			}
		}
		
		internal static JSONObject GetProperty(string controller){
			// Stored quotes are escaped as &quot;, so they are restored before parsing; a missing
			// entry parses as an empty object.
			return new JSONObject(Properties.Get(controller, "{}").Replace("&quot;", "\""));
		}
		
		internal static bool HasProperty(string controller){
			
			return Properties.Contains(controller);
		}
		
		internal static void SetProperty(string controller, JSONObject value){
			// The escaping and stripping here mirror GetProperty, so JSON written with this
			// overload reads back as the same object.
			Properties.Set(controller, value.ToString().Replace("\"", "&quot;").Replace("\n", string.Empty).Replace("\r", string.Empty));
		}
		
		internal static void SetProperty(string controller, string value){
			
			// The value is stored unchanged, and GetProperty only turns &quot; back into quotes,
			// so the text must already be in that form to parse.
			Properties.Set(controller, value);
		}
		
		internal static void RemoveProperty(string controller){
			Properties.Remove(controller);
		}
		
		/// <summary>
		/// Writes the cached set back under "controllers" and then persists it; edits are not
		/// persisted without this call.
		/// </summary>
		internal static void Save(){
			PropertyService.Set("controllers", Properties);
			PropertyService.Save();
		}
	}
}
