using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using DevExpress.XtraGrid.Views.Base;
using Framework.Base.Gui;
using Framework.Base.Gui.XmlForms;
using Framework.ClientComponents;
using Framework.Kernel;
using Framework.Script;
using Nii.JSON;

namespace Framework.Rails.Gui
{
    /// <summary>Names of controls to show/hide and enable/disable, gathered by OnSettingControl.</summary>
    public class SettingEventArgs : EventArgs
    {
        internal readonly List<KeyValuePair<string, bool>> Visible = new List<KeyValuePair<string, bool>>();
        internal readonly List<KeyValuePair<string, bool>> Enabled = new List<KeyValuePair<string, bool>>();

        public void AddVisibleSetting(bool value, params string[] names) { foreach (string n in names) Visible.Add(new KeyValuePair<string, bool>(n, value)); }

        public void AddEnabledSetting(bool value, params string[] names) { foreach (string n in names) Enabled.Add(new KeyValuePair<string, bool>(n, value)); }
    }

    /// <summary>
    /// A view built from its model ("view" definition): the controls of "controls" are made by the
    /// JSON loader, their "events" go to the view's methods of that name, their "actions" to the
    /// script, and a control whose "invoke" names a method runs it through OnInvokeMethod.
    /// </summary>
    public class ViewBase : UserControl
    {
        protected JsonLoader xmlLoader;
        JSONObject modelView, parameter = new JSONObject();
        string viewName;
        Engine scriptEngine;
        bool built;
        readonly IAppletList owner;

        public ViewBase()
        {
            xmlLoader = new JsonLoader(this);
            xmlLoader.ControlAdded += delegate(object s, CustomEventArgs<string> e) { OnControlAdded(s, e); };
        }

        public ViewBase(string view, IAppletList owner) : this() { viewName = view; this.owner = owner; }

        public ViewBase(JSONObject view, IAppletList owner) : this() { modelView = view; viewName = view.optString("_name"); this.owner = owner; }

        /// <summary>The view this one is a sub-view of (a control of its model), or null.</summary>
        protected IAppletList Owner { get { return owner; } }

        public IRailsService RailsService { get { return ServiceRepository.Instance.GetService<IRailsService>(); } }

        public JSONObject ModelView { get { return modelView; } }

        /// <summary>Null where set so (the designer's catalogue lists: no category clicked yet); Show always gives one.</summary>
        public JSONObject Parameter { get { return parameter; } set { parameter = value; } }

        public string ViewName { get { return viewName; } }

        public Engine ScriptEngine { get { return scriptEngine ?? (scriptEngine = new Engine(null)); } }

        /// <summary>Builds the view's controls once per view definition, then keeps the parameter.</summary>
        public virtual void Show(string name, JSONObject parameter)
        {
            Parameter = parameter ?? new JSONObject();
            if (built && viewName == name) return;
            if (modelView == null || viewName != name) modelView = RailsService.Get("view", name);
            viewName = name;
            scriptEngine = new Engine(modelView.optJSONObject("script"));
            ScriptEngine.AddObjcet("view", this, true);
            SuspendLayout();
            // A view built again for another definition drops the controls of the last one; the controls its
            // designer made (chart views) stay on the first build.
            if (built) Controls.Clear();
            built = true;
            xmlLoader.LoadObjectFromJson(this, modelView.ToString());
            ResumeLayout();
            OnInitialized(this, EventArgs.Empty);
            OnUpdateStaus(this, EventArgs.Empty);
        }

        /// <summary>The model definition of the control that raised an event.</summary>
        public JSONObject Get(object sender)
        {
            JSONObject controls = modelView == null ? null : modelView.optJSONObject("controls");
            PropertyInfo name = sender == null ? null : sender.GetType().GetProperty("Name");
            JSONObject ctl = controls == null || name == null ? null : controls.optJSONObject(name.GetValue(sender, null) as string);
            return ctl ?? new JSONObject();
        }

        /// <summary>The handler of every model "actions" event: runs the script functions it names.</summary>
        public void ExecuteScript(object sender, EventArgs e)
        {
            JSONObject actions = Get(sender).optJSONObject("actions");
            for (int i = 0; actions != null && i < actions.Count; i++) ScriptEngine.Run(actions.optString(actions[i]));
        }

        /// <summary>Closes the view: its dialog, or its workbench window.</summary>
        public void Exit()
        {
            for (Control c = Parent; c != null; c = c.Parent)
                if (c is WorkbenchWindow) { WorkbenchSingleton.Workbench.CloseWindow((WorkbenchWindow)c); return; }
            Form form = FindForm();
            if (form != null && form != WorkbenchSingleton.MainForm) form.Close();
        }

        public virtual void OnLoadMemento() { }

        public virtual void OnSaveMemento() { }

        /// <summary>Locks (or unlocks) the controls bound to a field or to a table (the entry grid); a box read-only
        /// in the model stays so when unlocked.</summary>
        public void LockedControls(bool locked)
        {
            JSONObject controls = modelView == null ? null : modelView.optJSONObject("controls");
            for (int i = 0; controls != null && i < controls.Count; i++) {
                JSONObject ctl = controls.optJSONObject(controls[i]);
                if (string.IsNullOrEmpty(ctl.optString("field")) && string.IsNullOrEmpty(ctl.optString("data_binding"))) continue;
                Control c = xmlLoader.Get(controls[i]) as Control;
                if (c == null) continue;
                JSONObject props = ctl.optJSONObject("propertys");
                if (c.GetType().GetProperty("ReadOnly") != null) xmlLoader.SetValue(c, "ReadOnly", locked || props != null && props.optBoolean("ReadOnly", false));
                else c.Enabled = !locked;
            }
        }

        /// <summary>Asks OnSettingControl which controls to show and enable, and applies it.</summary>
        protected void OnUpdateStaus(object sender, EventArgs e)
        {
            SettingEventArgs s = new SettingEventArgs();
            OnSettingControl(sender, s);
            foreach (KeyValuePair<string, bool> v in s.Visible) if (xmlLoader.Exist(v.Key)) xmlLoader.SetValue(xmlLoader.Get(v.Key), "Visible", v.Value);
            foreach (KeyValuePair<string, bool> v in s.Enabled) if (xmlLoader.Exist(v.Key)) xmlLoader.SetValue(xmlLoader.Get(v.Key), "Enabled", v.Value);
        }

        public virtual void OnSettingControl(object sender, SettingEventArgs e) { }

        protected virtual void OnInitialized(object sender, EventArgs e) { }

        protected virtual void OnDoubleClick(object sender, EventArgs e) { }

        /// <summary>Runs the view method that the control's "invoke" names.</summary>
        protected virtual void OnInvokeMethod(object sender, EventArgs e)
        {
            string invoke = Get(sender).optString("invoke");
            MethodInfo m = string.IsNullOrEmpty(invoke) ? null : GetType().GetMethod(invoke, Type.EmptyTypes);
            if (m != null) m.Invoke(this, null);
            else LoggingService.WarnFormatted("{0}: no method '{1}' to invoke.", viewName, invoke);
        }

        protected virtual void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e) { }

        protected virtual void AfterEditValueChanged(object sender, RowColEventArgs e) { }

        protected virtual void DropDownControlValueChanged(object sender, EventArgs e) { }

        protected virtual void OnControlAdded(object sender, CustomEventArgs<string> e) { }
    }
}
