/*
 * Builds a Windows Forms or DevExpress object tree from a JSON description. LoadObjectFromJson
 * first configures the root customization object. It then creates each entry of its "controls"
 * block in order, attaches the entry to a parent, names it and configures it through SetUpObject.
 * The SetUpObject and SetValue overloads turn JSON values into fonts, points, sizes, colors, value
 * lists, views or nested objects, and leave anything else to the base loader.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPivotGrid.Selection;
using DevExpress.XtraPrintingLinks;

using Framework.Kernel;
using Framework.Rails;
using Framework.Base.Gui.XmlForms;
using Framework.Script;

using Nii.JSON;

namespace Framework.Base.Gui.XmlForms {
	/// <summary>
	/// Description of JsonLoader.
	/// </summary>
	public class JsonLoader : LoaderBase {
		
		private Framework.IRailsService railsService = Framework.ClientComponents.ServiceRepository.Instance.GetService<Framework.IRailsService>();
		/// <summary>
		/// Holds tool strip items created during loading, keyed by control name, so Get and Exist
		/// can still find them when the base lookup does not.
		/// </summary>
		private Dictionary<string, Component> componentDictionary = new Dictionary<string, Component>();
		
		public JsonLoader() {
		}
		
		public JsonLoader(object customizationObj) {
			this.customizationObject = customizationObj;
		}
		
		public override object Get(string name) {
			object element = base.Get(name);
			if (element == null && componentDictionary.ContainsKey(name)) {
				element = componentDictionary[name];
			}
			return element;
		}
		
		public override bool Exist(string name) {
			bool exist = base.Exist(name);
			if (!exist) {
				exist = componentDictionary.ContainsKey(name);
			}
			return exist;
		}

		/// <summary>
		/// Entries are handled in the order the JSON lists them, so a parent named by "parent" must
		/// already resolve through Get. If it resolves to null, SetValue ignores the attach and the
		/// child is left without a parent.
		/// </summary>
		public override void LoadObjectFromJson(object customizationObject, string json) {
			
			JSONObject jsonObj = new JSONObject(json);
			this.customizationObject = customizationObject;
			
			this.SetUpObject(customizationObject, jsonObj);
			
			JSONObject controls = jsonObj.optJSONObject("controls");
			if (controls != null) {
				for (int j = 0; (j < controls.Count); j++) {
					
					string controlName = controls[j];
					
					JSONObject mdlControl = (JSONObject) controls.optJSONObject(controlName);
					
					object obj = this.objectCreator.CreateObject(mdlControl.optString("class"), null, mdlControl.optString("view", null), customizationObject as Framework.Rails.Gui.IAppletList);
					
					if (obj != null) {
						
						object parent = customizationObject;
						string childsProperty = "Controls";
						
						string parentName = mdlControl.optString("parent", string.Empty);
						if (!string.IsNullOrEmpty(parentName)) {
							parent = this.Get(parentName);
							// The child list property comes from the parent's own
							// "childs_property" entry, and a control's "parent_property" overrides
							// it. Without a parent, the root's Controls collection is used.
							childsProperty = (controls.optJSONObject(parentName)).optString("childs_property");
							
							if (!string.IsNullOrEmpty(mdlControl.optString("parent_property"))) {
								childsProperty = mdlControl.optString("parent_property");
							}
						}
						
						// Layout is suspended on the parent and then the child, and resumed in
						// reverse order once the child is attached and configured.
						if (parent is Control) {
							((Control) parent).SuspendLayout();
						}
						if (obj is Control) {
							((Control) obj).SuspendLayout();
						}
						
						// The adding and added hooks bracket only the attach step. The name and
						// the remaining settings are applied afterwards.
						this.OnControlAdding(controlName, obj);
						this.SetValue(parent, childsProperty, obj);
						this.OnControlAdded(controlName, obj);
						
						this.SetValue(obj, "Name", controlName);
						this.SetUpObject(obj, mdlControl);
						
						if (obj is Control) {
							((Control) obj).ResumeLayout();
						}
						if (parent is Control) {
							((Control) parent).ResumeLayout();
						}
						
						// Grid columns keep their JSON definition in Tag. Tool strip items are
						// registered for Get, and Dictionary.Add throws if two of them share a
						// name.
						if (obj is DevExpress.XtraGrid.Columns.GridColumn) {
							((DevExpress.XtraGrid.Columns.GridColumn) obj).Tag = mdlControl;
						} else if (obj is ToolStripItem) {
							this.componentDictionary.Add(controlName, obj as Component);
						}
						
					} else {
						LoggingService.WarnFormatted("Could not Create Object of '{0}',The Class is '{1}'.", controlName, mdlControl.optString("class"));
					}
				}
			}
		}
		
		/// <summary>
		/// Applies "propertys", then "events" handler names, then "actions", where every key is
		/// wired to ExecuteScript. Finally it applies an "editor" taken from the parent when the
		/// parent is an IEditor, stored through the base SetValue under "editor_property", which
		/// defaults to ColumnEdit.
		/// </summary>
		private void SetUpObject(object o, JSONObject mdlControl) {
			JSONObject propertys = mdlControl.optJSONObject("propertys");
			int j = 0;
			if (propertys != null) {
				for (j = 0; j < propertys.Count; j++) {
					SetValue(o, propertys[j], propertys.opt(propertys[j]));
				}
			}
			
			JSONObject events = mdlControl.optJSONObject("events");
			if (events != null) {
				for (j = 0; j < events.Count; j++) {
					SetEvent(o, events[j], events.optString(events[j]));
				}
			}
			JSONObject actions = mdlControl.optJSONObject("actions");
			if (actions != null) {
				for (j = 0; j < actions.Count; j++) {
					SetEvent(o, actions[j], "ExecuteScript");
				}
			}
			
			string editor = mdlControl.optString("editor", string.Empty);
			if (!string.IsNullOrEmpty(editor)) {
				Framework.Rails.Gui.Controls.IEditor parentCtr = base.Get(mdlControl.optString("parent")) as Framework.Rails.Gui.Controls.IEditor;
				if (parentCtr != null) {
					object newValue = parentCtr.GetEditor(editor);
					base.SetValue(o, mdlControl.optString("editor_property", "ColumnEdit"), newValue);
				}
			}
		}
		
		/// <summary>
		/// A writable property gets a new instance of its type, created by full name with the
		/// parameterless constructor, filled member by member and then assigned. A read-only
		/// property has its current value filled in place.
		/// </summary>
		private void SetValue(object o, PropertyInfo propertyInfo, JSONObject val) {
			object propertyObj = null;
			
			if (propertyInfo.CanWrite) {
				Type type = this.objectCreator.GetType(propertyInfo.PropertyType.FullName);
				propertyObj = type.Assembly.CreateInstance(propertyInfo.PropertyType.FullName);
			} else {
				propertyObj = propertyInfo.GetValue(o, null);
			}
			
			for (int i = 0; i < val.Count; i++) {
				SetValue(propertyObj, val[i], val.opt(val[i]));
			}			
			
			if (propertyInfo.CanWrite) {
				propertyInfo.SetValue(o, propertyObj, null);
			}
		}
		
		public override void SetValue(object o, string propertyName, object val) {
			
			if (o == null || string.IsNullOrEmpty(propertyName) || val == null) {
				return;
			}
			
			try {
				
				// A dotted name walks the chain: "Appearance.BackColor" reads Appearance from o
				// and sets BackColor on the result.
				string[] arg = propertyName.Split(new char[] { '.' });
				for (int i = 0; i < arg.Length - 1; i++) {
					o = o.GetType().GetProperty(arg[i]).GetValue(o, null);
				}
				
				propertyName = arg[arg.Length - 1];
				PropertyInfo propertyInfo = o.GetType().GetProperty(propertyName);
				if (propertyInfo == null) {
					base.SetValue(o, propertyName, val);
					return;
				}
				
				if (val is JSONObject) {
					
					JSONObject jsonObj = val as JSONObject;
						
					if (propertyInfo.PropertyType == typeof(Font)) {
						
						FontObject fontObj = new FontObject();
						for (int i = 0; i < jsonObj.Count; i++) {
							this.SetValue(fontObj, jsonObj[i], jsonObj.opt(jsonObj[i]));
						}
						
						// Any failure while building the font falls back to the system menu font.
						try {
							propertyInfo.SetValue(o, fontObj.ToFont(), null);
						} catch {
							propertyInfo.SetValue(o, SystemInformation.MenuFont, null);
						}
						
					} else if (propertyInfo.PropertyType == typeof(Point)) {
						
						// Missing coordinates default to 0, so {"X":5} yields Point(5, 0).
						Point point = new Point(jsonObj.optInt("X", 0), jsonObj.optInt("Y", 0));
						propertyInfo.SetValue(o, point, null);
						
					} else if (propertyInfo.PropertyType == typeof(Size)) {
						
						Size size = new Size(jsonObj.optInt("Width", 0), jsonObj.optInt("Height", 0));
						propertyInfo.SetValue(o, size, null);
						
					} else {
						
						// The list's Items go back through SetValue for the same property and then
						// take the non-JSON path.
						if (jsonObj.has("type") && jsonObj.optString("type") == "valuelist") {
							Framework.Rails.Gui.ValueList list = new Framework.Rails.Gui.ValueList(jsonObj.optString("name"));
							
							this.SetValue(o, propertyName, list.Items);
							
						} else if (jsonObj.has("type") && jsonObj.optString("type") == "view") {
							
							// The view definition is fetched as JSON text. Condition and order are
							// always written into it, even when empty, while dataset is written
							// only when given. The resulting JSONObject becomes the property
							// value.
							JSONObject tmp = new JSONObject(this.railsService.Get(jsonObj.optString("type"), jsonObj.optString("name")).ToString());
							
							tmp.put("condition", jsonObj.optString("condition"));
							tmp.put("order", jsonObj.optString("order"));
							if (!string.IsNullOrEmpty(jsonObj.optString("dataset"))) tmp.put("dataset", jsonObj.optString("dataset"));
							
							propertyInfo.SetValue(o, tmp, null);
							
						} else {
							SetValue(o, propertyInfo, jsonObj);
						}
						
					}
	
				} else if (propertyInfo.PropertyType == typeof(Color)) {
					
					// An array is read as red, green, blue, so [255, 128, 0] gives an opaque
					// orange. Any other value is treated as a color name.
					JSONArray arry = val as JSONArray;
					if (arry != null) {
						propertyInfo.SetValue(o, Color.FromArgb(arry.optInt(0), arry.optInt(1), arry.optInt(2)), null);
					} else {
						propertyInfo.SetValue(o, Color.FromName(val.ToString()), null);
					}
					
				} else {
					base.SetValue(o, propertyName, val);
				}

			} catch (Exception ex) {
				// Errors are logged and not rethrown, so one bad property does not stop the rest
				// of the load.
				LoggingService.WarnFormatted("Error occur when setting property '{0}' of object '{1}' to value '{2}'. {3}. ", propertyName, o == null ? null : o.GetType().GetProperty("Name"), val, ex);
			}
		}
		
	}
}
