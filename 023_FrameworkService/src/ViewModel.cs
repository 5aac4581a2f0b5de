/*
 * Completes view definitions: it fills in missing result views from a template and resolves each
 * view's controls into their final form. ConvetNull builds a "<view>_result_view" from the
 * "_result_view" template and the first table of the view's dataset, then registers it. Optimize,
 * after the base pass, resolves each control's inheritance or type with SetInheritControl and
 * pulls field details from the dataset. It then applies shortcut keys and groups, and lets
 * InitControl add caption labels, rename properties and hook invoke events. Controls with shortcut
 * keys are gathered, and InitShortcutMenum adds menu controls carrying those keys. All changes go
 * into the shared controls object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Nii;
using Nii.JSON;
using Framework;

namespace Framework.Service
{
    internal class ViewModel : DefaultModel
    {
        public ViewModel(IRailsService railsService)
            : base(railsService)
        {
        }

        /// <summary>
        /// Only a missing view whose name ends in _result_view is generated; anything else is
        /// returned as given. For example, "order_result_view" uses the dataset of view "order" and
        /// that dataset's first table.
        /// </summary>
        public override JSONObject ConvetNull(JSONObject obj, string name)
        {
            if (obj == null && name.EndsWith("_result_view"))
            {
                var view = name.Replace("_result_view", "");
                var ds = RailsService.Get("view", view).optString("dataset");
                var tables = RailsService.Get("dataset", ds).optJSONObject("tables");
                // The first table in the dataset serves as the main table for the list binding and
                // the id column.
                var main = tables.optJSONObject(tables[0]);
                // The template is copied by reparsing its text, so changes here leave the
                // _result_view template itself intact; _name is cleared on the copy.
                var json = new JSONObject(RailsService.Get("view", "_result_view").ToString());
                json.put("dataset", ds).put("_name", null);
                var controls = json.optJSONObject("controls");
                // The template must provide List and Id controls: List is bound to the main table,
                // and Id to that table's id column.
                controls.optJSONObject("List").put("data_binding", tables[0]);
                controls.optJSONObject("Id").put("field", string.Format("{0}.id", tables[0]));
                controls.optJSONObject("Id").optJSONObject("propertys").put("FieldName", "id");
                var fields = main.optJSONObject("fields");

                for (int i = 0; i < fields.Count; i++)
                {
                    string key = fields[i];
                    var field = fields.optJSONObject(key);
                    // Only fields flagged out_search become extra columns, and id is skipped
                    // because the Id control already covers it.
                    if (!field.optBoolean("out_search", false))// 不是适用于指定关联字段
                        continue;
                    if (key == "id")
                        continue;
                    string caption = field.optString("caption");
                    var uiProps = new JSONObject().put("Caption", caption).put("Width", 100).put("Visible", true).put("FieldName", key);
                    // Each added column inherits from Id, with a visible width of 100 and the
                    // field's caption; for example, field name of table orders gives control name
                    // bound to "orders.name".
                    controls.put(key, new JSONObject().put("inherit", "Id").put("field", string.Format("{0}.{1}", tables[0], key)).put("propertys", uiProps));
                }
                // Registering the view lets later lookups of this name find it directly.
                RailsService.Get("view").put(name, json);
                return json;
            }
            return obj;
        }

        public override JSONObject Optimize(JSONObject obj)
        {
            // The base pass runs first, and its result is what gets changed and returned.
            JSONObject res = base.Optimize(obj);

            var controls = res.optJSONObject("controls");
            if (controls != null)
            {
                // Shortcut keys already listed on the view are kept, and new ones are added to the
                // same object.
                var shortcut_keys = res.optJSONObject("shortcut_keys");
                if (shortcut_keys == null)
                    shortcut_keys = new JSONObject();
                // Count is re-read on each pass, so label controls that InitControl adds under
                // "__" names are processed later in this same loop; their prefix stops InitControl
                // from giving them labels of their own.
                for (int i = 0; i < controls.Count; i++)
                {
                    string name = controls[i];
                    // Inheritance is resolved before the control is read, since SetInheritControl
                    // may replace its entry in controls with a merged object.
                    this.SetInheritControl(name, controls);
                    var ctrl = controls.optJSONObject(name).put("_name", name);
                    string field = ctrl.optString("field", string.Empty);
                    // caption keeps the control's own caption from before the dataset merge, so
                    // the later check shows whether the control itself set one.
                    string caption = ctrl.optString("caption", string.Empty);
                    if (field != string.Empty)
                    {
                        var keys = res.optString("dataset");
                        if (RailsService.Get("dataset").has(keys))
                        {
                            var tables = RailsService.Get("dataset", keys).optJSONObject("tables");
                            if (tables != null)
                            {
                                // field is split as table.field; the first part must be a table
                                // key of the view's dataset, and the second a field of that table,
                                // for any details to be merged.
                                var fds = field.Split('.');
                                if (tables.has(fds[0]))
                                {
                                    Debug.Assert(tables.optJSONObject(fds[0]).optJSONObject("fields") != null,
                                        string.Format("mdl.dataset[{0}],field=[{1}]", keys, field));
                                    if (tables.optJSONObject(fds[0]).optJSONObject("fields").has(fds[1]))
                                    {
                                        var info = tables.optJSONObject(fds[0]).optJSONObject("fields").optJSONObject(fds[1]);
                                        // The dataset field and the control are combined with
                                        // MergeTo, and the result replaces the control; note and
                                        // caption fall back to the field's values when the control
                                        // has none.
                                        ctrl = info.MergeTo(ctrl);
                                        controls.put(name, ctrl);
                                        if (ctrl.optString("note") == string.Empty)
                                            ctrl.put("note", info.optString("note"));
                                        if (caption == string.Empty)
                                            ctrl.put("caption", info.optString("caption"));
                                    }
                                }
                            }
                        }
                        // A field-bound control that still has no caption uses the field path,
                        // such as "orders.total".
                        if (ctrl.optString("caption", string.Empty) == string.Empty)
                            ctrl.put("caption", field);
                    }
                    else
                    {
                        // Controls with neither a field nor a caption get "empty", which tells
                        // InitControl to create no label.
                        if (caption == string.Empty)
                            ctrl.put("caption", "empty");
                    }
                    // InitControl runs only after the caption is settled, because the caption
                    // decides whether a label is created.
                    this.InitControl(controls[i], controls);
                    var shortcutkeys = ctrl.optString("shortcutkeys", string.Empty);
                    if (!string.IsNullOrEmpty(shortcutkeys))
                    {
                        // With a shortcut_property, the keys move into that property and stay out
                        // of the menu. Otherwise the control is listed in shortcut_keys, and if
                        // tooltip_property is set, the keys are appended to that property (or to
                        // Text when it is unset), with | shown as +; for example, "Save" and
                        // "Ctrl|S" give "Save Ctrl+S".
                        var shortcut_property = ctrl.optString("shortcut_property", string.Empty);
                        if (!string.IsNullOrEmpty(shortcut_property))
                        {
                            ctrl.put("shortcutkeys", null);
                            ctrl.optJSONObject("propertys").put(shortcut_property, shortcutkeys);
                        }
                        else
                        {
                            var tooltip_property = ctrl.optString("tooltip_property", string.Empty);
                            if (!string.IsNullOrEmpty(tooltip_property))
                            {
                                var pptys = ctrl.optJSONObject("propertys");
                                var old_value = pptys.optString(tooltip_property, pptys.optString("Text", string.Empty));
                                pptys.put(tooltip_property, string.Format("{0} {1}", old_value, shortcutkeys.Replace('|', '+')));
                                ctrl.put("tooltip_property", null);
                            }
                            shortcut_keys.put(name, shortcutkeys);
                        }
                    }
                    // A group entry that is present but empty becomes the control's own name.
                    if (ctrl.has("group"))
                    {
                        var group = ctrl.optString("group", string.Empty);
                        ctrl.put("group", string.IsNullOrEmpty(group) ? name : group);
                    }
                }
                // The shortcut menu is built once, after all controls have been handled.
                this.InitShortcutMenum(controls, shortcut_keys);
            }
            return res;
        }

        /// <summary>
        /// 初始化shortcut组件
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="shortcut_keys"></param>
        void InitShortcutMenum(JSONObject controls, JSONObject shortcut_keys)
        {
            // Nothing is added when no control has shortcut keys.
            if (shortcut_keys.Count > 0)
            {
                // 快捷菜单
                var ctrl = controls.optJSONObject("_ShortcutMenuStrip");
                // Menu controls of these names that the view already defines are kept; only
                // missing ones are created from the defaults below.
                if (ctrl == null)
                {
                    ctrl = new JSONObject()
                           .put("type", "MenuStrip")
                           .put("caption", "empty")
                           .put("propertys", new JSONObject()
                               .put("Visible", false)
                           );
                }
                // Each menu control goes through the same inheritance and InitControl steps as
                // ordinary controls, and its caption of "empty" prevents a caption label.
                controls.put("_ShortcutMenuStrip", ctrl);
                this.SetInheritControl("_ShortcutMenuStrip", controls);
                InitControl("_ShortcutMenuStrip", controls);
                // 菜单项
                ctrl = controls.optJSONObject("_ShortcutMenuItem");
                if (ctrl == null)
                {
                    ctrl = new JSONObject()
                            .put("type", "ToolStripMenuItem")
                            .put("parent", "_ShortcutMenuStrip")
                            .put("caption", "empty")
                            .put("propertys", new JSONObject()
                                .put("Text", "Shortcut")
                            );
                }
                controls.put("_ShortcutMenuItem", ctrl);
                this.SetInheritControl("_ShortcutMenuItem", controls);
                InitControl("_ShortcutMenuItem", controls);
                // 菜单项目
                for (int i = 0; i < shortcut_keys.Count; i++)
                {
                    string key = shortcut_keys[i];
                    // Each key gets an item named _ShortcutMenuItem plus the control name, placed
                    // under the Shortcut item, mapped to that control and carrying its keys;
                    // invoke "none" is non-empty, so InitControl hooks its default event to
                    // OnInvokeMethod.
                    ctrl = controls.optJSONObject("_ShortcutMenuItem" + key);
                    if (ctrl == null)
                    {
                        ctrl = new JSONObject()
                            .put("type", "ToolStripMenuItem")
                            .put("parent", "_ShortcutMenuItem")
                            .put("invoke", "none")
                            .put("map_control", key)
                            .put("caption", "empty")
                            .put("propertys", new JSONObject()
                                .put("Text", key)
                                .put("ShortcutKeys", shortcut_keys.optString(key))
                            );
                    }
                    controls.put("_ShortcutMenuItem" + key, ctrl);
                    this.SetInheritControl("_ShortcutMenuItem" + key, controls);
                    InitControl("_ShortcutMenuItem" + key, controls);
                }
            }
        }

        /// <summary>
        /// 设置继承控件
        /// </summary>
        /// <param name="name"></param>
        /// <param name="controls"></param>
        /// <returns></returns>
        private JSONObject SetInheritControl(string name, JSONObject controls)
        {
            // Returns the resolved definition of the named control and stores it back in controls.
            // With inherit, the base control is resolved first (recursively), merged with this
            // control via MergeTo, and inherit is cleared. Without inherit, a type found in the
            // control registry is merged the same way and type is cleared, while an unknown type
            // is moved into class. For example, if Name inherits Id and Id has type TextBox: Id
            // becomes the TextBox template merged with Id, and Name becomes that result merged
            // with Name.
            var ctrl = controls.optJSONObject(name);
            string inherit = ctrl.optString("inherit", string.Empty);
            JSONObject iCtrl = null;
            if (inherit != string.Empty)
            {
                iCtrl = this.SetInheritControl(inherit, controls);
            }
            else
            {
                var type = ctrl.optString("type", string.Empty);
                if (type != string.Empty)
                {
                    if (this.IsDefined(type))
                    {
                        // 定义多余的属性，导至类型转换失败
                        iCtrl = RailsService.Get("control", type).MergeTo(ctrl).put("type", null);
                        controls.put(name, iCtrl);
                        return iCtrl;
                    }
                    else
                    {
                        // 可选择的属性
                        ctrl.put("class", ctrl.optString("type", string.Empty)).put("type", null);
                    }
                }
                return ctrl;
            }
            iCtrl = iCtrl.MergeTo(ctrl).put("inherit", null);
            controls.put(name, iCtrl);
            return iCtrl;
        }

        /// <summary>
        /// 是否已经定义
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool IsDefined(string type)
        {
            // A type counts as defined when the control registry has an entry of that name.
            return RailsService.Get("control").has(type);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        /// <param name="name"></param>
        /// <param name="controls"></param>
        private void InitControl(string name, JSONObject controls)
        {
            // Adds a caption label for the control, renames properties by property_maps and wires
            // invoke events, in that order.
            var ctrl = controls.optJSONObject(name);
            // Controls whose names start with __ are labels themselves and get none. A caption of
            // "empty" also suppresses the label, and an existing label named __ plus the control
            // name is kept.
            if (!name.StartsWith("__"))
            {
                // 没有指定不要标题
                var label_name = "__" + name;
                var label_caption = ctrl.optString("caption", string.Empty);
                if (label_caption != "empty")
                {
                    var label_ctrl = controls.optJSONObject(label_name);
                    if (label_ctrl == null)
                    {
                        // The label is a copy of the _Caption control template, placed under the
                        // same parent as the control.
                        label_ctrl = new JSONObject(RailsService.Get("control", "_Caption").ToString()).put("_name", label_name);
                        //复制为label_ctrl
                        controls.put(label_name, label_ctrl);
                        label_ctrl.put("parent", ctrl.optString("parent"));
                        var property = label_ctrl.optJSONObject("propertys");
                        if (property == null)
                        {
                            property = new JSONObject();
                            label_ctrl.put("propertys", property);
                        }

                        // The label is 200 by 13, centred vertically on the control and 100 to its
                        // left. For example, Top 40, Height 21 and Left 150 give Top 40 + (21 -
                        // 13) / 2 = 44 and Left 50. With no Height, 20 is assumed, and without
                        // properties the label sits at 0, 0.
                        int top = 0, left = 0, width = 200, height = 13;
                        if (ctrl.optJSONObject("propertys") != null)
                        {
                            top = ctrl.optJSONObject("propertys").optInt("Top", top)
                                + (ctrl.optJSONObject("propertys").optInt("Height", 20) - height) / 2;
                            left = ctrl.optJSONObject("propertys").optInt("Left", left) - 100;
                            // The label follows the control's Visible setting, and its Dock and
                            // Anchor when present.
                            property.put("Visible", ctrl.optJSONObject("propertys").optBoolean("Visible", true));
                            if (ctrl.optJSONObject("propertys").has("Dock"))
                                property.put("Dock", ctrl.optJSONObject("propertys").optString("Dock"));
                            if (ctrl.optJSONObject("propertys").has("Anchor"))
                                property.put("Anchor", ctrl.optJSONObject("propertys").optString("Anchor"));
                        }
                        property.put("Top", top)
                            .put("Left", left)
                            .put("Width", width)
                            .put("Height", height);
                        //附加必填符号
                        var valid = ctrl.optJSONArray("validates");
                        if (valid != null)
                        {
                            // One notnull validation is enough to append "(*)" to the label text.
                            for (int i = 0; i < valid.Count; i++)
                            {
                                var v = valid.optJSONObject(i);
                                if (v != null)
                                {
                                    if (v.optString("type", string.Empty) == "notnull")
                                    {
                                        label_caption += "(*)";
                                        break;
                                    }
                                }
                            }
                        }
                        property.put("Text", label_caption);
                    }
                }
            }
            // 转换属性名
            var maps = ctrl.optJSONObject("property_maps");
            if (maps != null)
            {
                for (int i = 0; i < maps.Count; i++)
                {
                    string key = maps[i];
                    string value = maps.optString(key);
                    // Each map entry copies the property named by value into the property named by
                    // key when key is unset. A value starting with = keeps the source; otherwise
                    // the source is cleared, so the copy acts as a rename. For example, Text
                    // mapped to Caption moves Caption's value to Text, while "=Caption" leaves
                    // Caption in place as well.
                    bool isRef = value.StartsWith("=");
                    if (isRef)
                        value = value.TrimStart('=');
                    var propertys = ctrl.getJSONObject("propertys");
                    if (propertys != null)
                    {
                        if (propertys.has(value))
                        {
                            if (!propertys.has(key))
                            {
                                propertys.put(key, propertys.opt(value));
                            }
                            if (!isRef)
                                propertys.put(value, null);
                        }
                    }
                }
            }
            // 事件调用命名
            if (!string.IsNullOrEmpty(ctrl.optString("invoke", string.Empty)))
            {
                // A control with invoke gets OnInvokeMethod on its default_event (Click when none
                // is given), added to any events it already has.
                var events = ctrl.optJSONObject("events");
                if (events == null)
                    events = new JSONObject();
                events.put(ctrl.optString("default_event", "Click"), "OnInvokeMethod");
                ctrl.put("events", events);
            }
        }
    }
}
