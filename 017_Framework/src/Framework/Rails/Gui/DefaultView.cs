/*
 * Serves as an abstract base for a data-entry window whose controls, defaults and pick-up dialogs
 * are described by a JSON model view. Assigning a DataSet or DataTable to DataSource runs the load
 * sequence: the loading hook, binding each configured control to a "table.column" field,
 * subscribing change handlers, the loaded hook, then a control reset. Each lifecycle hook runs a
 * script of a fixed name in the script engine, then the subscribed handlers, then writes a log
 * line. Record commands set ModifyType and the dirty flag and reset the controls. OnSettingControl
 * then uses ModifyType to show or hide the status, delete and print controls, while subclasses
 * supply the actual data access, selection and print data.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Nii.JSON;
using Framework.Picklist;
using Framework.Kernel;
using Framework.Base;
using Framework.Script;
using Framework.ActiveRecord.Common;
using Framework.Rails.Gui.Controls;
using DevExpress.XtraGrid.Columns;
using Framework.WinControls;
using System.Diagnostics;
using Framework.Base.Gui;
using Framework.Print;
using DevExpress.XtraPrinting;
using System.Text;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// Keeps one data source in _dataSource; the DataSet and DataTable getters each return it only
    /// when it has that type, so at most one of them is non-null at a time.
    /// </summary>
    [Serializable]
    public abstract class DefaultView : ViewBase, IAppletList, IModifable, IDataBoundable, IReprotPrintable, IExportable
    {
        #region Event

        /// <summary>
        /// Backing delegates for the public events below; the custom add and remove accessors only
        /// combine into these fields, and the matching On* method is what invokes them.
        /// </summary>
        private ViewEventHandler loading;
        private ViewEventHandler loaded;

        private ViewEventHandler deleting;
        private ViewEventHandler deleted;

        private ViewEventHandler saving;
        private ViewEventHandler saved;

        private ViewEventHandler adding;
        private ViewEventHandler added;

        private ViewEventHandler editing;
        private ViewEventHandler edited;

        private ViewEventHandler printviewing;
        private ViewEventHandler printviewed;

        private ViewEventHandler printing;
        private ViewEventHandler printed;

        /// <summary>
        /// Has no paired before or after event; OnResetControl raises it on every DataSource
        /// assignment and on each record command in this class.
        /// </summary>
        private ViewEventHandler resetControl;
        

        /// <summary>
        /// 数据集加载完成前触发
        /// </summary>
        public event ViewEventHandler Loading
        {
            add
            {
                loading += value;
            }
            remove
            {
                loading -= value;
            }
        }
        /// <summary>
        /// 数据集加载完成后触发
        /// </summary>
        public event ViewEventHandler Loaded
        {
            add
            {
                loaded += value;
            }
            remove
            {
                loaded -= value;
            }
        }

        /// <summary>
        /// 删除过程开始前触发
        /// </summary>
        public event ViewEventHandler Deleting
        {
            add
            {
                deleting += value;
            }
            remove
            {
                deleting -= value;
            }
        }
        /// <summary>
        /// 删除过程结束后触发
        /// </summary>
        public event ViewEventHandler Deleted
        {
            add
            {
                deleted += value;
            }
            remove
            {
                deleted -= value;
            }
        }

        /// <summary>
        /// 保存过程结束前触发
        /// </summary>
        public event ViewEventHandler Saving
        {
            add
            {
                saving += value;
            }
            remove
            {
                saving -= value;
            }
        }
        /// <summary>
        /// 保存过程结束后触发
        /// </summary>
        public event ViewEventHandler Saved
        {
            add
            {
                saved += value;
            }
            remove
            {
                saved -= value;
            }
        }

        /// <summary>
        /// 新增过程结束前触发
        /// </summary>
        public event ViewEventHandler Adding
        {
            add
            {
                adding += value;
            }
            remove
            {
                adding -= value;
            }
        }
        /// <summary>
        /// 新增过程结束后触发
        /// </summary>
        public event ViewEventHandler Added
        {
            add
            {
                added += value;
            }
            remove
            {
                added -= value;
            }
        }

        /// <summary>
        /// 编辑过程结束前触发
        /// </summary>
        public event ViewEventHandler Editing
        {
            add
            {
                editing += value;
            }
            remove
            {
                editing -= value;
            }
        }
        /// <summary>
        /// 编辑过程结束后触发
        /// </summary>
        public event ViewEventHandler Edited
        {
            add
            {
                edited += value;
            }
            remove
            {
                edited -= value;
            }
        }

        /// <summary>
        /// 打印预览过程开始前触发
        /// </summary>
        public event ViewEventHandler PrintViewing
        {
            add
            {
                printviewing += value;
            }
            remove
            {
                printviewing -= value;
            }
        }
        /// <summary>
        /// 打印预览过程结束后触发
        /// </summary>
        public event ViewEventHandler PrintViewed
        {
            add
            {
                printviewed += value;
            }
            remove
            {
                printviewed -= value;
            }
        }

        /// <summary>
        /// 打印过程开始前触发
        /// </summary>
        public event ViewEventHandler Printing
        {
            add
            {
                printing += value;
            }
            remove
            {
                printing -= value;
            }
        }
        /// <summary>
        /// 打印过程结束后触发
        /// </summary>
        public event ViewEventHandler Printed
        {
            add
            {
                printed += value;
            }
            remove
            {
                printed -= value;
            }
        }

        /// <summary>
        /// 重置控制过程结束后触发,用于处理一些在该过程中需要特殊注意的细节
        /// </summary>
        public event ViewEventHandler ResetControl
        {
            add
            {
                resetControl += value;
            }
            remove
            {
                resetControl -= value;
            }
        }



        /// <summary>
        /// Raised by the DataSource setter after InitializeBinding, so handlers find the controls
        /// already bound to the new data; the script runs before the handlers, so they see any
        /// change it makes.
        /// </summary>
        protected virtual void OnLoaded(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_loaded");

            if (loaded != null)
                loaded(sender, e);

            LoggingService.InfoFormatted("Loaded {0}.", ViewName);
        }
        /// <summary>
        /// Raised after _dataSource holds the new value but before InitializeBinding, so handlers
        /// can read the new data while controls still carry their earlier bindings.
        /// </summary>
        protected virtual void OnLoading(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_loading");

            if (loading != null)
                loading(sender, e);

            LoggingService.InfoFormatted("Loading {0}...", ViewName);
        }

        /// <summary>
        /// Nothing in this class calls it, so a subclass's delete code decides whether and when it
        /// fires.
        /// </summary>
        protected virtual void OnDeleted(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_deleted");

            if (deleted != null)
                deleted(sender, e);

            LoggingService.InfoFormatted("Deleted {0}.", ViewName);
        }
        protected virtual void OnDeleting(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_deleting");

            if (deleting != null)
                deleting(sender, e);

            LoggingService.InfoFormatted("Deleting {0}...", ViewName);
        }

        /// <summary>
        /// SaveRecord in this class does not raise it or OnSaved; a subclass that saves data must
        /// call them itself.
        /// </summary>
        protected virtual void OnSaving(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_saving");

            if (saving != null)
                saving(sender, e);

            LoggingService.InfoFormatted("Saving {0}...", ViewName);
        }
        protected virtual void OnSaved(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_saved");

            if (saved != null)
                saved(sender, e);

            LoggingService.InfoFormatted("Saved {0}.", ViewName);
        }

        /// <summary>
        /// Neither NewRecord nor DuplicateRecord raises this or OnAdding; only a subclass can.
        /// </summary>
        protected virtual void OnAdded(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_added");

            if (added != null)
                added(sender, e);

            LoggingService.InfoFormatted("Added {0}.", ViewName);
        }
        protected virtual void OnAdding(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_adding");

            if (adding != null)
                adding(sender, e);

            LoggingService.InfoFormatted("Adding {0}...", ViewName);
        }

        protected virtual void OnEdited(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_edited");

            if (edited != null)
                edited(sender, e);

            LoggingService.InfoFormatted("Edited {0}.", ViewName);
        }
        protected virtual void OnEditing(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_editing");

            if (editing != null)
                editing(sender, e);

            LoggingService.InfoFormatted("Editing {0}...", ViewName);
        }

        /// <summary>
        /// Like the other print hooks, this is not called by Preview or any other print method in
        /// this class.
        /// </summary>
        protected virtual void OnPrintViewed(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_printviewed");

            if (printviewed != null)
                printviewed(sender, e);

            LoggingService.InfoFormatted("PrintViewed {0}.", ViewName);
        }
        protected virtual void OnPrintViewing(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_printviewing");

            if (printviewing != null)
                printviewing(sender, e);

            LoggingService.InfoFormatted("PrintViewing {0}...", ViewName);
        }
        protected virtual void OnPrinted(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_printed");

            if (printed != null)
                printed(sender, e);

            LoggingService.InfoFormatted("Printed {0}.", ViewName);
        }
        protected virtual void OnPrinting(object sender, ViewEventArgs e)
        {
            ScriptEngine.Run("on_printing");

            if (printing != null)
                printing(sender, e);

            LoggingService.InfoFormatted("Printing {0}...", ViewName);
        }

        /// <summary>
        /// Raised after every DataSource assignment and by EditRecord, NewRecord, DuplicateRecord,
        /// SaveRecord and CheckRecord, each passing its own action name in the event arguments.
        /// </summary>
        protected virtual void OnResetControl(object sender, ViewEventArgs e)
        {
            // The script receives the current mode as JSON; callers set ModifyType first, so after
            // NewRecord the script sees "New" and after SaveRecord it sees "View".
            ScriptEngine.Run("on_reset_control",new JSONObject().put("ModifyType",ModifyType).ToString());

            if (resetControl != null)
                resetControl(sender, e);
            // the controls OnSettingControl shows or hides by the mode (the bill's status control once saved)
            OnUpdateStaus(sender, e);

            LoggingService.InfoFormatted("ResetControl {0}...", ViewName);
        }
        #endregion

        /// <summary>
        /// Any value change in a drop-down control marks the view dirty once the base class has
        /// handled it.
        /// </summary>
        protected override void DropDownControlValueChanged(object sender, EventArgs e)
        {
            base.DropDownControlValueChanged(sender, e);
            SetDirty = true;
        }


        #region  Properties

        /// <summary>
        /// Holds whichever DataTable or DataSet was last assigned; the DataTable setter writes it
        /// directly, skipping the hooks and binding that DataSource runs.
        /// </summary>
        private object _dataSource;

        #region Source Data
        /// <summary>
        /// Left out when a view is serialized.
        /// </summary>
        [NonSerialized]
        private ActiveRecordset _activeRecordset;
        /// <summary>
        /// Model Object
        /// </summary>
        private JSONObject _modelDataSet;
        #endregion

        #region  Common Control

        /// <summary>
        /// Static, so one set of these control references is shared by every instance of every
        /// subclass; nothing in this class assigns them.
        /// </summary>
        public static DropDownControl oSupply,oOrganization, oCurrency, oDCStock, oSCStock, oStock,oDepartment;
        public static DateTimePicker oBillDate;
        public static ComboBox ocmbCheckType;
        public static TextBox txtExchangeRate;
        public static ComboBox ocmbBizType;
        #endregion

        #region Config

        /// <summary>
        /// Recordset over the "config" table, queried only the first time Config is read.
        /// </summary>
        private ActiveRecordor configAR = new ActiveRecordset("config");
        DataTable config;
        #endregion

        #region 常量
        /// <summary>
        /// Starts as "New"; the only values this class assigns are "New" (new or duplicated record)
        /// and "View" (after a save).
        /// </summary>
        string modifyType = "New";
        #endregion

        #endregion

        #region  Method

        #region Construction

        /// <summary>
        /// 构造函数
        /// </summary>
        public DefaultView() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="view">view</param>
        /// <param name="ownerView">ownerView</param>
        public DefaultView(string view, IAppletList ownerView) : base(view, ownerView) { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="view">view</param>
        /// <param name="ownerView">ownerView</param>
        public DefaultView(JSONObject view, IAppletList ownerView) : base(view, ownerView) { }
        /// <summary>
        /// 打开窗口
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="parameter">parameter</param>
        public override void Show(string name, JSONObject parameter) { Show(name, parameter, null); }
        /// <summary>
        /// 打开窗口
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="parameter">parameter</param>
        /// <param name="ds">ds</param>
        public virtual void Show(string name, JSONObject parameter, DataSet ds)
        {
            // The base Show must run first so ModelView is loaded before its "dataset" entry is
            // read.
            base.Show(name, parameter);

            string dataset = ModelView.optString("dataset");
            // The fetched JSON description is later passed, with join and control data added, to
            // every bound drop-down control.
            _modelDataSet = RailsService.Get("dataset", dataset);

            // A null ds leaves the view without a source, so no binding happens until something
            // assigns DataSource.
            if (ds != null)
            {
                DataSource = ds;
            }
        }
        #endregion

        #region Common Method

        /// <summary>
        /// 全局配置信息集
        /// </summary>
        protected DataTable Config
        {
            // Cached after the first read, so rows added to the config table later are not seen by
            // this view instance.
            get 
            {
                if (config == null)
                {
                    config = configAR.Find().Tables[0];
                }
                return config;
            }
        }
        /// <summary>
        /// ActiveRecordSet
        /// </summary>
        protected ActiveRecordset AR
        {
            get { return _activeRecordset; }
            // Only stores the reference; nothing in this class reads AR.
            set { _activeRecordset = value; }
        }
        /// <summary>
        /// 当LOAD一个接受带parameter对象对模型时，存储的该readmodel或writemodel信息
        /// <para>设计该方法主要是为了子类扩展修改控件时方便</para>
        /// </summary>
        protected JSONObject ModelDataSet
        {
            get { return _modelDataSet; }
            set { _modelDataSet = value; }
        }
        /// <summary>
        /// 仅绑定主数据表
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                if (_dataSource is DataTable)
                {
                    return _dataSource as DataTable;
                }
                return null;
            }
            // Assigning here changes _dataSource without running hooks, binding or control reset.
            set
            {
                _dataSource = value;
            }
        }
        /// <summary>
        /// 绑定数据集
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                if (_dataSource is DataSet)
                {
                    return _dataSource as DataSet;
                }
                return null;
            }
            // Goes through DataSource, so assigning a DataSet runs the full load sequence.
            set
            {
                DataSource = value;
            }
        }

        public string Caption
        {
            get { return ModelView.optString("caption"); }
        }
        /// <summary>
        /// 当前拥有的数据数据集或表
        /// </summary>
        public object DataSource
        {
            get
            {
                return this._dataSource;
            }
            // Any value that is neither a DataTable nor a DataSet, null included, is ignored and
            // the previous source stays in place.
            set
            {
                if (value is DataTable || value is DataSet)
                {
                    this._dataSource = value;
                    // The arguments carry DataSet, which is null when the new source is a
                    // DataTable.
                    OnLoading(this, new ViewEventArgs(DataSet));
                    InitializeBinding();
                    OnLoaded(this, new ViewEventArgs(DataSet));
                    // The reset is tagged "Load" and runs last, after bindings and the loaded
                    // hook.
                    OnResetControl(this, new ViewEventArgs("Load", DataSet));
                }
            }
        }

        /// <summary>
        /// Binds every control listed in the model's "controls" object, then watches each table so
        /// edits and deletions set the dirty flag.
        /// </summary>
        private void InitializeBinding()
        {
            JSONObject controls = ModelView.optJSONObject("controls");
            if (controls == null) return;

            for (int i = 0; i < controls.Count; i++)
            {
                // Indexing the JSON object by position yields the key at that position, which is
                // then used to fetch the control's description.
                string key = controls[i];
                SetBinding(controls.optJSONObject(key));
            }

            // When DataSet is null, DataTable is non-null, since the DataSource setter accepts
            // only these two types.
            if (DataSet != null)
            {
                foreach (DataTable dt in DataSet.Tables)
                {
                    dt.ColumnChanged += new DataColumnChangeEventHandler(OnDataChanged);
                    dt.RowDeleted += new DataRowChangeEventHandler(OnRowDeleted);
                }
            }
            else
            {
                DataTable.ColumnChanged += new DataColumnChangeEventHandler(OnDataChanged);
                DataTable.RowDeleted += new DataRowChangeEventHandler(OnRowDeleted);
            }
            // Setting true then false makes listeners end on a clean state: from clean,
            // DirtyChanged fires with true then false; from dirty, it fires once with false.
            SetDirty = true;
            SetDirty = false;
        }
        /// <summary>A drop-down list's bound Text written to its field.</summary>
        private static void WriteText(object sender, EventArgs e)
        {
            // Only bindings on the "Text" property are written; it is hooked to a combo box's
            // SelectedIndexChanged so a new pick reaches the data row.
            foreach (Binding binding in ((Control)sender).DataBindings) if (binding.PropertyName == "Text") binding.WriteValue();
        }

        /// <summary>
        /// 设置控件的源绑定
        /// </summary>
        /// <param name="ctl"></param>
        private void SetBinding(JSONObject ctl)
        {
            // Controls the loader has not created are skipped entirely, including their
            // data_binding entry.
            string _name = ctl.optString("_name");
            if (!xmlLoader.Exist(_name)) return;

            IBindableComponent component = xmlLoader.Get(_name) as IBindableComponent;

            if (component != null)
            {
                if (!string.IsNullOrEmpty(ctl.optString("field")))
                {
                    // The field must have the form "table.column": "bill.date" gives table "bill"
                    // and column "date"; with a DataTable source only the column part is used.
                    string[] arr = ctl.optString("field").Split('.');
                    Binding binding;
                    #region
                    if (DataSet != null)
                    {
                        // With no rows the control's value property is reset so it does not keep
                        // showing an earlier record's value; the binding is still created.
                        if (DataSet.Tables[arr[0]].Rows.Count == 0)
                        {
                            xmlLoader.ResetValue(component, ctl.optString("value_property"));
                        }
                        else
                        {
                            if (component is DropDownControl)
                            {
                                // A drop-down gets the model dataset JSON with this control's
                                // "join" (empty by default) and its own description added, then
                                // the whole table as its data source.
                                xmlLoader.SetValue(component, "ModelDataSet", ModelDataSet
                                    .put("join", ctl.optString("join",string.Empty))
                                    .put("control", ctl).ToString());
                                xmlLoader.SetValue(component, "DataSource", DataSet.Tables[arr[0]]);

                            }
                            else if (component is XButtonEdit)
                            {
                                // The text comes from the first row's loadedfield ("table.column")
                                // where that column exists; else the box starts empty (a new record).
                                string[] flds = ctl.optString("loadedfield").Split('.');
                                // The column name comes from loadedfield, but the table is taken
                                // from field: loadedfield "x.supply_name" reads supply_name from
                                // the first row of the table named in field.
                                xmlLoader.SetValue(component, "Text", flds.Length > 1 && DataSet.Tables[arr[0]].Columns.Contains(flds[1])
                                    ? DataSet.Tables[arr[0]].Rows[0][flds[1]] : string.Empty);
                            }
                        }
                        // Formatting is enabled, the source is updated on every property change,
                        // and an empty string is what the control shows for a null field.
                        binding = new Binding(ctl.optString("value_property"), DataSet.Tables[arr[0]],
                            arr[1], true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
                    }
                    else
                    {
                        if (DataTable.Rows.Count == 0)
                        {
                            xmlLoader.ResetValue(component, ctl.optString("value_property"));
                        }
                        binding = new Binding(ctl.optString("value_property"), DataTable,
                            arr[1], true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);
                    }
                    #endregion

                    // Removing earlier bindings keeps repeated DataSource assignments from
                    // stacking bindings on one control.
                    component.DataBindings.Clear();
                    // Mono's Binding constructor drops formattingEnabled, which both bindings above ask for: without it an
                    // empty date or status would throw, and so would each keystroke of a date typed before it is whole.
                    binding.FormattingEnabled = true;
                    // Mono's binding writes an emptied box's text (the null value asked for) as '', not as the field's null
                    // as .NET's does: on 新增 the new row's null, shown in the box that held the last record's, came back as ''.
                    binding.Parse += (s, e) => { if (string.Empty.Equals(e.Value)) e.Value = DBNull.Value; };
                    // Mono's drop-down list raises no TextChanged when its pick changes, as .NET's does: its Text is written on the pick.
                    if (component is ComboBox) { ((ComboBox)component).SelectedIndexChanged -= WriteText; ((ComboBox)component).SelectedIndexChanged += WriteText; }
                    // Mono's drop-down calendar draws no day whose text is taller than its cell (8.25pt DejaVu Sans): 8pt fits.
                    if (component is DateTimePicker) ((DateTimePicker)component).CalendarFont = new System.Drawing.Font(((DateTimePicker)component).CalendarFont.FontFamily, 8f);
                    // Added only after FormattingEnabled, the Parse handler and the
                    // control-specific settings are in place.
                    component.DataBindings.Add(binding);
                }
            }
            //扩充
            string data_binding = ctl.optString("data_binding", string.Empty);
            // data_binding names a table to use as the control's data source; with a DataTable
            // source the name is ignored and that table is used.
            if (!string.IsNullOrEmpty(data_binding))
            {
                object obj = null;
                if (DataSet != null)
                {
                    // The string indexer of a table collection returns null for an unknown name,
                    // which leads to the fallback below.
                    obj = DataSet.Tables[data_binding];
                }
                else
                {
                    obj = DataTable;
                }
                if (obj != null)
                {
                    xmlLoader.SetValue(component, "DataSource", obj);
                }
                else
                {
                    // Reached when the named table is absent, so the control gets the whole
                    // DataSet instead.
                    xmlLoader.SetValue(component, "DataSource", DataSet);
                }

            }
        }
        #endregion

        #region 模版方法

        protected string ModifyType
        {
            get
            {
                return modifyType;
            }
            set
            {
                modifyType = value;
            }
        }
        /// <summary>
        /// 对给定的表或视图初始化默认值.
        /// <para><remarks>为了方法使用上的可读性及易操作性,NewRecord常用方法实现对数据行的初始化,
        /// 该方法接受一个DataRow参数用于特殊初始化数据行,并用空DataRow参数调用NewRecord方法</remarks></para>
        /// </summary>
        /// <param name="row">row</param>
        protected void InitDefaultValue(DataRow row)
        {
            // A null row does nothing; otherwise each "default" entry is copied into the row's
            // column of the same name, then date fields are filled.
            JSONObject def = ModelView.optJSONObject("default");
            if (row != null)
            {
                if (def != null)
                {
                    for (int i = 0; i < def.Count; i++)
                    {
                        string key = def[i];
                        row[key] = def.opt(key);
                    }
                }
                // A new bill (a new price's quote and disable dates too) is of the day its date pickers show, which can't
                // show none.
                JSONObject controls = ModelView.optJSONObject("controls");
                for (int i = 0; controls != null && i < controls.Count; i++)
                {
                    // Only date-picker controls give a field; others give "", which never starts
                    // with the table prefix, so they are skipped.
                    string date = xmlLoader.Get(controls[i]) is DateTimePicker ? controls.optJSONObject(controls[i]).optString("field") : "";
                    // For a row in table "bill", a picker bound to "bill.bill_date" sets
                    // row["bill_date"] to today; pickers bound to other tables leave the row
                    // alone.
                    if (date.StartsWith(row.Table.TableName + "."))
                        row[date.Substring(row.Table.TableName.Length + 1)] = DateTime.Today;
                }
            }
        }
        /// <summary>
        /// 根据给定的参数验证数据的有效性,返回值为True则通过验证,否则不能通过
        /// <para><remarks>返回值默认通过,如果子类重定义,可以简单的用exists(null)替代</remarks></para>
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>如果该数据有效则返回值为True,否则不能通过验证</returns>
        public static bool Validation(DataRow row)
        {
            // Returns true for every input; a non-null row only adds a log message.
            if (row != null)
                LoggingService.WriteMessage("DefaultView class Validation method's parameter unused...");

            return true;
        }
        #endregion


        /// <summary>
        /// 存储Flexgrid或DataGrid
        /// </summary>
        private object flexgrid;
        #endregion


        #region IEditView 成员
        /// <summary>
        /// Changed only through the SetDirty setter, so every change raises DirtyChanged.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Handlers receive the new boxed bool as sender, not the view.
        /// </summary>
        public event EventHandler DirtyChanged;

        public bool IsDirty
        {
            get { return isDirty; }
        }
        /// <summary>
        /// Any column change in any bound table marks the view dirty, whatever the column.
        /// </summary>
        protected virtual void OnDataChanged(object sender, DataColumnChangeEventArgs e)
        {
            this.SetDirty = true;
        }
        protected virtual void OnRowDeleted(object sender, DataRowChangeEventArgs e)
        {
            this.SetDirty = true;
        }

        protected bool SetDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                // Raises nothing when the value is unchanged, so repeated sets with the same value
                // stay silent; the new value is also written to trace output.
                if (isDirty != value)
                {
                    Trace.WriteLine(value);
                    isDirty = value;
                    if (DirtyChanged != null)
                        DirtyChanged(isDirty, EventArgs.Empty);
                }
            }
        }
        #endregion

        #region 拉单
        /// <summary>
        /// Reads the clicked control's JSON, whose "view" entry gives the pick-up dialog name, a
        /// base condition and an optional comma-separated list of scope controls.
        /// </summary>
        public virtual void PickUpBill(object sender, EventArgs e)
        {
            JSONObject obj = Get(sender);
            JSONObject pickupObj = obj.optJSONObject("view");
            StringBuilder filter = new StringBuilder(pickupObj.optString("condition"));

            if (!string.IsNullOrEmpty(pickupObj.optString("scope")))
            {
                string[] scopes = pickupObj.optString("scope").Split(',');
                for (int i = 0; i < scopes.Length; i++)
                {
                    // Each scope name must be a key in the model's controls; that control's
                    // current value restricts the pick-up list to rows whose column matches it.
                    JSONObject scopeObj = ModelView.optJSONObject("controls").optJSONObject(scopes[i]);
                    string[] fld = scopeObj.optString("field").Split('.');
                    object val = xmlLoader.GetValue(scopeObj.optString("_name"), scopeObj.optString("value_property"));
                    // With an empty condition and scope "supply" bound to "bill.supply_id" holding
                    // 12, the filter becomes " [supply_id]=12"; later scopes are prefixed with
                    // "And", and values are inserted unquoted.
                    filter.Append(string.Format(" {0} [{1}]={2}",
                        string.IsNullOrEmpty(filter.ToString()) ? "" : "And", fld[1], val.ToString()));
                }
            }
            PickupDialog dlg = new PickupDialog(pickupObj.optString("name"), filter.ToString());
            dlg.ShowDialog();
            // Nothing changes unless the dialog closes with OK and has a selected row.
            if (dlg.DialogResult == DialogResult.OK)
            {
                if (dlg.SelectedRow != null)
                {
                    DataRow[] dr = dlg.SelectedRows();
                    XDataGrid list = xmlLoader.Get("List") as XDataGrid;
                    if (list != null && dr != null)
                    {
                        list.Focus();
                        // The row count is taken before deleting, and each pass selects row i and
                        // deletes the focused row.
                        int rownumber = list.View.RowCount;
                        for (int i = 0; i < rownumber; i++)
                        {
                            list.View.SelectRow(i);
                            list.View.DeleteRow(list.View.FocusedRowHandle);
                        }
                        foreach (DataRow tmpDr in dr)
                        {
                            // Each picked row becomes a new grid row, and pick_maps copies its
                            // "value" column into the new row's "property" column.
                            list.View.AddNewRow();

                            DataRow curDr = list.GetDataRow(list.FocusedRowHandle);
                            JSONArray pickMaps = obj.optJSONArray("pick_maps");
                            if (pickMaps != null)
                            {
                                for (int i = 0; i < pickMaps.Count; i++)
                                {
                                    JSONObject pickMap = pickMaps.optJSONObject(i);
                                    curDr[pickMap.optString("property")] = tmpDr[pickMap.optString("value")];
                                    if (list.View.Columns.Contains(list.View.Columns.ColumnByFieldName(pickMap.optString("property"))))
                                    {
                                        // The mapped column's editability follows the map's
                                        // "editable" flag, true when absent.
                                        list.View.Columns[pickMap.optString("property")].OptionsColumn.AllowEdit = pickMap.optBoolean("editable", true);
                                    }
                                }
                            }

                            GridColumn gc = list.View.Columns["note"];
                            if (gc != null)
                            {
                                // A "note" column, if present, is blanked on each new row.
                                list.View.SetFocusedRowCellValue(gc, string.Empty);
                            }
                        }
                    }
                    if (list != null)
                    {
                        // Commits the edit of the current row and recomputes group and total
                        // summaries so totals include the picked rows.
                        list.View.UpdateCurrentRow();
                        list.View.UpdateSummary();
                        list.View.UpdateTotalSummary();
                    }
                }
            }
        }
        #endregion

        #region ControlContainer 成员

        
        /// <summary>
        /// Registers each added control with the script engine under its name so scripts can refer
        /// to it; a failure is only logged as a warning and does not stop loading.
        /// </summary>
        protected override void OnControlAdded(object sender, Framework.Kernel.CustomEventArgs<string> e)
        {
            try
            {
                if (sender is Control)
                    ScriptEngine.AddObjcet(e.Data, sender, true);
            }
            catch (Exception ex)
            {
                LoggingService.Warn(string.Format("向脚本引擎中增加控件{0}时出错.", e.Data), ex);
            }
        }

        #endregion

        #region ToolBarHandler 成员

        protected virtual void OnStatusChanging(object sender, StatusEventArgs e)
        {
            // The status change goes ahead only when SaveRecord returns true; the success message
            // shows the sender.
            e.Cancel = !SaveRecord();
            if (!e.Cancel)
            {
                StatusBarService.SetMessage(string.Format("操作成功，单据状态已改为：{0}",sender), MessageType.Success);
            }
        }

        protected virtual void OnStatusChanged(object sender, StatusEventArgs e)
        {
            // Controls stay editable only when the new status is "OP" and the view is not read-only (a
            // bill opened to view). Every other status locks them.
            LockedControls(ReadOnly || e.NewStatus.ToString() != "OP");
        }
        #endregion

        /// <summary>
        /// 窗口是否只读
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                // Locks or unlocks the controls only when the value actually changes.
                if (readOnly != value)
                {
                    readOnly = value;
                    LockedControls(value);
                }
            }
        }
        private bool readOnly;

        public override void OnSettingControl(object sender, SettingEventArgs e)
        {
            base.OnSettingControl(sender, e);
            // Status, delete and print controls are visible only outside "New" mode, for example
            // after SaveRecord sets "View".
            e.AddVisibleSetting(ModifyType != "New", "status", "delete", "print");
        }
        #region ISelectable 成员

        /// <summary>
        /// Looks up the "List" control once and caches it; a null result is not cached, so the
        /// lookup is repeated on the next read.
        /// </summary>
        public virtual object Grid
        {
            get
            {
                if (flexgrid != null)
                {
                    return flexgrid;
                }
                else
                {
                    flexgrid = xmlLoader.Get("List");
                    return flexgrid;
                }
            }
        }

        public virtual int CurrentRowIndex
        {
            // -1 here and null in the members below mean no selection unless a subclass overrides
            // them.
            get { return -1; }
        }

        public virtual int SelectedId
        {
            get { return -1; }
        }

        public virtual List<int> SelectedIds
        {
            get { return null; }
        }

        public virtual DataRow SelectedRow
        {
            get { return null; }
        }

        public virtual DataRowCollection SelectedRows
        {
            get { return null; }
        }

        #endregion


        protected string GetConfigValue(string name)
        {
            // The name is placed in quotes in a filter expression: "tax" gives [name]='tax'.
            DataRow[] configRows = Config.Select(string.Format("[name]='{0}'", name));
            DataRow configRow = configRows.Length > 0 ? configRows[0] : null;
            // Returns the "val" of the first matching row, or an empty string when no row matches.
            return (configRow == null ? string.Empty : configRow["val"].ToString());
        }
        #region
        /// <summary>
        /// 刷新
        /// </summary>
        [InvokeMethodAttribute]
        public virtual void RefreshData()
        {
        }
        public virtual void RefreshData(int id)
        {
        }
        public virtual void RefreshData(string condition,string order)
        {
        }


        /// <summary>
        /// 删除一条记录
        /// </summary>
        /// <returns></returns>
        public virtual bool DeleteRecord()
        {
            // Deletes nothing and always reports success.
            return true;
        }

        /// <summary>
        /// 编辑-生成一条新的编辑状态的数据记录
        /// </summary>
        public virtual void EditRecord()
        {
            // Keeps the current ModifyType; the dirty flag is cleared after the reset, so changes
            // made by reset handlers do not count as edits.
            OnResetControl(this, new ViewEventArgs("EditRecord", DataSet));
            SetDirty = false;
        }
        /// <summary>
        /// 新建-生成一条新的记录
        /// </summary>
        public virtual void NewRecord()
        {
            // The mode is set before the reset so the script and the status, delete and print
            // visibility see "New".
            ModifyType = "New";
            OnResetControl(this, new ViewEventArgs("NewRecord", DataSet));
            SetDirty = false;
        }
        /// <summary>
        /// 复制
        /// </summary>
        public virtual void DuplicateRecord()
        {
            ModifyType = "New";
            OnResetControl(this, new ViewEventArgs("DuplicateRecord", DataSet));
            // Marked dirty because the copied record has not been saved.
            SetDirty = true;
        }
        /// <summary>
        /// 保存记录
        /// </summary>
        public virtual bool SaveRecord()
        {
            // Only switches to "View" mode and clears the dirty flag; no data is written here, and
            // it always returns true.
            ModifyType = "View";
            OnResetControl(this, new ViewEventArgs("SaveRecord", DataSet));
            SetDirty = false;
            return true;
        }
        /// <summary>
        /// 保存并新建一条新的记录
        /// </summary>
        public virtual void SaveAndNewRecord()
        {
            // A new record is started only when the save reports success.
            if (SaveRecord()) NewRecord();
        }
        public virtual void CheckRecord(object sender, EventArgs e)
        {
            // Resets the controls with the "SaveRecord" action but leaves ModifyType and the dirty
            // flag unchanged.
            OnResetControl(this, new ViewEventArgs("SaveRecord", DataSet));
        }

        #region Report
        /// <summary>
        /// 打印预览
        /// </summary>
        public virtual void Preview()
        {
            // DataSetForPrint and TypeForPrint throw unless a subclass overrides them, so preview
            // works only in such subclasses.
            PrintService.Show(PrintMode.Preview, DataSetForPrint, TypeForPrint);
        }
        /// <summary>
        /// 打印预览(带参数)
        /// </summary>
        public virtual void PreviewDialog()
        {
        }

        /// <summary>
        /// 打印
        /// </summary>
        public virtual void Print()
        {      
        }

        /// <summary>
        /// 打印(带参数)
        /// </summary>
        public virtual void PrintDialog()
        {
        }
        /// <summary>
        /// 打印设置
        /// </summary>
        public virtual void PrintOptions()
        {
        }
        /// <summary>
        /// 设计报表
        /// </summary>
        public virtual void Design()
        {
        }
        /// <summary>
        /// 连续打印
        /// </summary>
        public virtual void PrintSeriate()
        {
        }
        protected virtual DataSet DataSetForPrint
        {
            // Throws on every read; a subclass must override both this and TypeForPrint to print.
            get { throw new System.NotImplementedException("子类必须实现该方法才能获得打印功能"); }
        }
        protected virtual string TypeForPrint
        {
            get { throw new System.NotImplementedException("子类必须实现该方法才能获得打印功能"); }
        }
        #endregion

        #region Export
        /// <summary>
        /// Exports nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Export()
        {
        }
        #endregion
        #endregion

        #region Constructions
        /// <summary>
        /// Nothing in this class refers to this enum.
        /// </summary>
        public enum BillOpenType
        {
            View,
            Edit
        }
        #endregion
    }
}
