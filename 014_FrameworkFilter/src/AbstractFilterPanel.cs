/*
 * Serves as the base dialog panel for filter editors. Setting Source fills lookup lists from the
 * rails service's "valuelist" data and from the source's "fields" object: relation operators, sort
 * options and filterable columns. Setting Result calls OnInitialize so a subclass can load an
 * existing filter into its controls. Reading Result first calls OnReturnResult so the subclass can
 * write its controls back into _result. Operator choices for a column are resolved through a
 * type-to-operate valuelist that is cached on first use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Nii.JSON;
using Framework.ActiveRecord;
using Framework.Base;
using Framework.Kernel;
using Framework.ClientComponents;

namespace Framework.Filter
{
    public class AbstractFilterPanel : UserControl, IDialogPanel
    {
        #region 内部字段

        /// <summary>
        /// Description whose "fields" object supplies the selectable columns; it is read by
        /// BuildMaterial.
        /// </summary>
        protected JSONObject _source;
        /// <summary>
        /// Filter being edited: subclasses read it in OnInitialize and fill it in OnReturnResult.
        /// </summary>
        protected JSONObject _result;
        /// <summary>
        /// Built once by BuildMaterial; each entry pairs a caption with the field JSON and its
        /// column or bracketed fragment.
        /// </summary>
        protected List<ItemData<JSONObject>> _columns;
        protected List<ItemData<string>> _relations;
        protected List<ItemData<string>> _sort;

        /// <summary>
        /// Resolved lazily through RailsService, so no service lookup happens until data is first
        /// needed.
        /// </summary>
        private IRailsService railsService;
        private object _owner;
        /// <summary>
        /// Cache of the VLType2OperateType valuelist, filled on the first GetOperator(string) call.
        /// </summary>
        private JSONObject _operates;
        /// <summary>
        /// Cache of the whole "valuelist" object, used only by GetValuelist.
        /// </summary>
        private JSONObject _valuelist;

        #endregion

        #region 属性

        protected IRailsService RailsService {
            get {
                if ( railsService == null ) {
                    railsService = ServiceRepository.Instance.GetService<IRailsService>();
                }
                return railsService;
            }
        }

        public JSONObject Source {
            get { return this._source; }
            set {
                // _source must be assigned before BuildMaterial, which reads its "fields"; lists
                // that already exist are not rebuilt, so a later Source keeps the first columns.
                _source = value;
                BuildMaterial();
            }
        }

        public JSONObject Result {
            get {
                // Called on every read, so the subclass refreshes _result from its controls before
                // it is returned.
                OnReturnResult();
                return _result;
            }
            set {
                _result = value;
                // Assigned first so OnInitialize sees the new filter.
                OnInitialize();
            }
        }

        #endregion

        #region 事件处理

        public virtual void OnInitialize() { }

        /// <summary>
        /// 关闭窗体时设置得到的值
        /// </summary>
        public virtual void OnReturnResult() { }

        #endregion

        #region IDialogPanel 实现

        public virtual bool ReceiveDialogMessage( DialogMessage message ) {
            return true;
        }

        public virtual Control Control {
            get { return this; }
        }

        public virtual object CustomizationObject {
            get { return _source; }
            // Writes _source directly without calling BuildMaterial, so the lookup lists are not
            // filled by this path; a non-JSONObject value sets null.
            set { _source = value as JSONObject; }
        }

        public virtual bool EnableFinish {
            get { return true; }
        }

        public object Owner {
            get {
                return _owner;
            }
            set {
                _owner = value;
            }
        }
        #endregion

        private void BuildMaterial() {
            // Each VLOperate item becomes a text/value pair.
            if ( _relations == null ) {
                _relations = new List<ItemData<string>>();
                JSONObject valuelists = RailsService.Get("valuelist");
                JSONArray items = valuelists.optJSONObject("VLOperate").optJSONArray("items");

                for ( int i = 0; i < items.Count; i++ ) {
                    JSONObject item = items.optJSONObject(i);
                    _relations.Add(new ItemData<string>(item.optString("text"), item.optString("value")));
                }
            }

            if ( _sort == null ) {
                _sort = new List<ItemData<string>>();
                // Fetched again rather than shared with the block above; VLSort items are mapped
                // the same way.
                JSONObject valuelists = RailsService.Get("valuelist");
                JSONArray items = valuelists.optJSONObject("VLSort").optJSONArray("items");

                for ( int i = 0; i < items.Count; i++ ) {
                    JSONObject item = items.optJSONObject(i);
                    _sort.Add(new ItemData<string>(item.optString("text"), item.optString("value")));
                }
            }

            if ( _columns == null ) {
                _columns = new List<ItemData<JSONObject>>();
                // A source without "fields" yields an empty object, so no columns are added.
                JSONObject fields = _source.optJSONObject("fields") ?? new JSONObject();
                for ( int i = 0; i < fields.Count; i++ ) {
                    // The indexer returns the key at position i, which then selects that field's
                    // object.
                    string name = fields[i];
                    JSONObject field = fields.optJSONObject(name);
                    bool pk = field.optBoolean("pk");
                    string sysType = field.optString("sysType");
                    string column = field.optString("column");
                    string fragment = field.optString("fragment");
                    //只是用于过滤，实际不加载的字段
                    bool filterable = field.optBoolean("filterable", false);
                    // Because && binds tighter than ||, a field qualifies when it is not a key,
                    // has a sysType, is not marked filterable false and has a column or fragment.
                    // Any name starting with "@" qualifies regardless. For example, "@start" with
                    // pk true is still added.
                    if ( (!pk && !string.IsNullOrEmpty(sysType)) && (filterable != false && (!string.IsNullOrEmpty(column)||!string.IsNullOrEmpty(fragment))) || name.StartsWith("@") ) {
                        // Caption falls back to the column; with no column the fragment is
                        // wrapped, so fragment "a+b" becomes "(a+b)".
                        _columns.Add(new ItemData<JSONObject>(field.optString("caption", column), field, string.IsNullOrEmpty(column) ? "("+fragment+")" : column));
                    }
                }
            }
        }

        /// <summary>
        /// A column's own "operate.type" takes precedence over its sysType; a null column gives
        /// null.
        /// </summary>
        protected JSONObject GetOperator( JSONObject column ) {
            if ( column == null ) {
                return null; 
            }
            JSONObject operate = column.optJSONObject("operate");
            string type = operate != null ? operate.optString("type") : column.optString("sysType");
            return GetOperator(type);
        }

        /// <summary>
        /// Picks the first mapping item whose text contains the type, and loads the valuelist named
        /// by its value. With no match, an empty object is returned.
        /// </summary>
        private JSONObject GetOperator( string type ) {
            if ( _operates == null ) {
                _operates = GetValuelist("VLType2OperateType");
            }
            JSONArray items = _operates.optJSONArray("items");
            for ( int i = 0; i < items.Count; i++ ) {
                JSONObject item = items.optJSONObject(i);
                if ( item.optString("text").Contains(type) ) {
                    return GetValuelist(item.optString("value"));
                }
            }

            return new JSONObject();
        }

        protected JSONObject GetValuelist( string name ) {
            if ( _valuelist == null ) {
                _valuelist = RailsService.Get("valuelist");
            }
            return _valuelist.optJSONObject(name);
        }

        /// <summary>
        /// Not cached; every call goes to the rails service.
        /// </summary>
        protected JSONObject GetView( string name ) {
            return RailsService.Get("view", name);
        }

        public virtual Size DefaultSize {
            get {
                return Size.Empty;
            }
        }

        public event EventHandler EnableFinishChanged;
    }
}
