/*
 * A dropdown picker built on the C1 dropdown control that keeps two values: the shown text in the
 * base Value and a separate key in EditValue. Its popup is a DropDownForm taken from the base in
 * the constructor. Display and value members, view, style and filter are passed to that form or
 * its grid, each guarded against a missing form. Assigning a DataTable to DataSource parses the
 * JSON in ModelDataSet to find the text and key columns and copies them from the first row, so
 * ModelDataSet should be set before DataSource. Key presses are intercepted to open the list, step
 * through it and clear it.
 */
using Framework.ClientComponents;
using Framework.Kernel;
using Nii.JSON;
using System;
using System.Data;
using C1.Win.C1Input;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.C1FlexGrid;
using System.Drawing;

namespace Framework.Picklist
{
    public class DropDownControl : C1DropDownControl
    {
        /// <summary>
        /// Popup read from the base in the constructor; it is null when the base form is not a
        /// DropDownForm, which is why every forwarding property checks it.
        /// </summary>
        private DropDownForm _dropDownForm;
        /// <summary>
        /// Key held apart from the displayed base Value; the DataSource setter compares against it
        /// to decide whether to keep the shown text.
        /// </summary>
        private object _editValue;
        /// <summary>
        /// JSON model text read by the DataSource setter: top-level join, control, and
        /// tables.&lt;table&gt;.fields.
        /// </summary>
        private string _modelDataSet;
        private string _caption;
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }


        /// <summary>
        /// Hides the base DataSource; assigning a DataTable also copies the display text and the
        /// stored value from its first row, where it has one, before handing the table to the base
        /// control.
        /// </summary>
        public object DataSource
        {
            get {
                return base.DataSource; 
            }
            set
            {
                DataTable dt = value as DataTable;
                if (dt != null)
                {
                    // Parsed again on each DataTable assignment; join and control are both
                    // optional, and when neither is present param and other stay empty and no row
                    // value is copied.
                    JSONObject infoJson = new JSONObject(ModelDataSet);
                    //关联字段
                    string joins = string.Empty;
                    if (infoJson.has("join"))
                    {
                        joins = infoJson.optString("join", string.Empty);
                    }
                    JSONObject control = null;
                    if (infoJson.has("control"))
                    {
                        control = infoJson.optJSONObject("control");
                    }

                    //用来显示的字段
                    string param = string.Empty;
                    //作为值字段
                    string other = string.Empty;
                    // Join mode walks the fields of the model table named like dt.TableName; a
                    // field whose own join equals the top-level join supplies the key column (the
                    // part after the dot). The loop stops at a field whose bracket-trimmed column
                    // is join.DisplayMember once a key is found, e.g. column "[Cust].[Name]" with
                    // join "Cust" and DisplayMember "Name"; without a match param is left as the
                    // last field's name.
                    if (!string.IsNullOrEmpty(joins))
                    {
                        //从model里面解析相应的字段及其关系
                        var fields = infoJson.optJSONObject("tables").optJSONObject(dt.TableName).optJSONObject("fields");
                        for (int j = 0; j < fields.Count; j++)
                        {
                            param = fields[j];
                            var dx = fields.optJSONObject(param);
                            string description = dx.optString("column");
                            // Every column must contain a dot, or s[1] throws.
                            string[] s = description.Split('.');
                            if (dx.has("join") && dx.optString("join") == joins)
                            {
                                other = s[1];
                            }
                            if (joins == Trim(s[0]) && Trim(s[1]) == DisplayMember && !string.IsNullOrEmpty(other))
                            {
                                break;
                            }
                        }
                    }
                    else if (null != control)
                    {
                        //取得picklist里面相应的字段关系
                        string d = control.optString("field");
                        string[] ds = d.Split('.');
                        string item = ds[1];
                        var propertitys = control.optJSONObject("propertys");
                        string displayMember = string.Empty;
                        if (propertitys.has("DisplayMember"))
                        {
                            displayMember = propertitys.optString("DisplayMember", string.Empty);
                        }
                        string valueMember = string.Empty;
                        if (propertitys.has("ValueMember"))
                        {
                            valueMember = propertitys.optString("ValueMember", string.Empty);
                        }
                        if (!string.IsNullOrEmpty(item) && !string.IsNullOrEmpty(displayMember) && !string.IsNullOrEmpty(valueMember))
                        {
                            other = item;
                            if (other.IndexOf(valueMember) < 0)
                            {
                                param = string.Format("{0}_{1}", item, displayMember);
                            }
                            else
                            {
                                param = item.Replace(valueMember, displayMember);
                            }
                        }
                    }
                    //设置字段值
                    if (!string.IsNullOrEmpty(param) && !string.IsNullOrEmpty(other) && dt.Rows.Count > 0)
                    {
                        // A row saved since the pick has no name yet (read, never written): the picked name stays.
                        if (dt.Rows[0][param] != DBNull.Value || Convert.ToString(dt.Rows[0][other]) != Convert.ToString(_editValue))
                            base.Value = dt.Rows[0][param];
                        // Set through the property so a changed, non-empty key raises
                        // EditValueChanged.
                        EditValue = dt.Rows[0][other];
                    }
                }
                // Runs for every value, DataTable or not, after the row values are copied.
                base.DataSource = value; 
            }
        }

        /// <summary>
        /// Strips brackets and spaces from both ends, so "[Name] " becomes "Name"; used to compare
        /// parts of model column names.
        /// </summary>
        public string Trim(string val)
        {
            return val.Trim("[] ".ToCharArray());
        }

        public string ModelDataSet
        {
            get { return _modelDataSet; }
            set { _modelDataSet = value; }
        }

        public object EditValue
        {
            get { return _editValue; }
            set {
                // Null or empty also clears the shown text; the key is still stored below.
                if (null == value || string.IsNullOrEmpty(value.ToString()))
                {
                    base.Value = null;
                }
                // Static Equals compares boxed values by value; the event fires only for a
                // different, non-empty key, so clearing never raises it.
                bool changed = !Equals(_editValue, value);
                _editValue = value; 
                if (changed && null != this.EditValueChanged && !string.IsNullOrEmpty(Convert.ToString(value)))
                {
                    this.EditValueChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Raised when a key other than the one held is stored (not when it is cleared), so a binding of
        /// EditValue takes the picked key; the binding's own empty value ("") is never sent back to a number
        /// column, nor the key it pushes back to its record (Mono's binding writes it: a bill just loaded was edited).
        /// </summary>
        public event EventHandler EditValueChanged;

        /// <summary>
        /// Filter held by the popup grid; setting it re-runs the grid query with "*" at once. With
        /// no form or grid a set is dropped and a get returns an empty string.
        /// </summary>
        public string LogicCondition
        {
            get {
                if (null != _dropDownForm && null != _dropDownForm.FlexGrid)
                {
                    return _dropDownForm.FlexGrid.LogicCondition;
                }
                return string.Empty;
            }
            set {
                if (null != _dropDownForm && null != _dropDownForm.FlexGrid)
                {
                    _dropDownForm.FlexGrid.LogicCondition = value;
                    _dropDownForm.FlexGrid.Query("*");
                }
            }
        }

        /// <summary>
        /// Current row of the popup grid, or null without a form or grid.
        /// </summary>
        public C1.Win.C1FlexGrid.Row SelectRow {
            get
            {
                if (null != _dropDownForm && null != _dropDownForm.FlexGrid)
                {
                    return _dropDownForm.FlexGrid.SelectRow;
                }
                return null;
            }
        }

        /// <summary>
        /// The join mode of the DataSource setter matches model columns against this value; it
        /// reads as empty and ignores sets when there is no form.
        /// </summary>
        public string DisplayMember
        {
            get
            {
                if (null != _dropDownForm)
                {
                    return _dropDownForm.DisplayMember;
                }
                return "";
            }
            set
            {
                if (null != _dropDownForm)
                {
                    _dropDownForm.DisplayMember = value;
                }
            }
        }

        /// <summary>
        /// Forwarded to the popup; empty when there is none, and a set is then dropped.
        /// </summary>
        public string ValueMember
        {
            get
            {
                if (null != _dropDownForm)
                {
                    return _dropDownForm.ValueMember;
                }
                return "";
            }
            set
            {
                if (null != _dropDownForm)
                {
                    _dropDownForm.ValueMember = value;
                }
            }
        }

        /// <summary>
        /// Grid view definition passed straight through; null without a form or grid.
        /// </summary>
        public JSONObject View
        {
            get {
                if (null != _dropDownForm && null != _dropDownForm.FlexGrid)
                {
                    return _dropDownForm.FlexGrid.View;
                }
                return null;
            }
            set {
                if (null != _dropDownForm && null != _dropDownForm.FlexGrid)
                {
                    _dropDownForm.FlexGrid.View = value;
                }
            }
        }

        /// <summary>
        /// Grid style text forwarded the same way; empty without a form or grid.
        /// </summary>
        public string StyleInfo
        {
            get
            {
                if (null != _dropDownForm && null != _dropDownForm.FlexGrid)
                {
                    return _dropDownForm.FlexGrid.StyleInfo;
                }
                return "";
            }
            set
            {
                if (null != _dropDownForm && null != _dropDownForm.FlexGrid)
                {
                    _dropDownForm.FlexGrid.StyleInfo = value;
                }
            }
        }

        public DropDownControl()
        {
            this.Name = "dropDownControl";
            this.Size = new Size(280, 20);
            this.VisibleButtons = DropDownControlButtonFlags.DropDown;
            this.NumericInput = false;
            // The class name is set before base.DropDownForm is read below; the cast yields null
            // if that form is of another type.
            DropDownFormClassName = "Framework.Picklist.DropDownForm";

            this._dropDownForm = (base.DropDownForm as DropDownForm);
        }

        /// <summary>
        /// Empty override: the base OnValidating is not called for this control.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Acts only on WM_KEYDOWN (256) before normal key handling; returning true consumes the
        /// key, other messages go to the base.
        /// </summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            if (msg.Msg == 256)
            {
                KeyEventArgs keyargs = new KeyEventArgs((Keys)(int)msg.WParam);
                switch (keyargs.KeyCode)
                {
                    case Keys.Tab:
                        {
                            // Tab moves focus forward, then breaks, so the message still reaches
                            // the base.
                            this.SelectNextControl((Control)this, true, true, false, false);
                        }
                        break;
                    case Keys.Return:
                        {
                            base.OpenDropDown();
                        }
                        return true;
                    // Backspace and Delete clear both text and key; EditValueChanged is not raised
                    // for the null.
                    case Keys.Back:
                    case Keys.Delete:
                        object obj = null;
                        base.Value = null;
                        this.EditValue = obj;
                        return true;
                    // Down opens a closed list, otherwise moves to the next row; consumed either
                    // way.
                    case Keys.Down:
                        {
                            if (!base.DroppedDown)
                            {
                                base.OpenDropDown();
                            }
                            else if (null != _dropDownForm)
                            {
                                _dropDownForm.SelectNextRow();
                            }
                        }
                        return true;
                    // Up only moves within an open list, but is consumed even when the list is
                    // closed.
                    case Keys.Up:
                        if (base.DroppedDown && null != _dropDownForm)
                        {
                            _dropDownForm.SelectPreRow();
                        }
                        return true;
                }
            }
            return base.PreProcessMessage(ref msg);
        }

        public void SetEnabled(bool enabled)
        {
            this.Enabled = enabled;
        }

        public event EventHandler BeforeValueChanged;
        /// <summary>
        /// Internal, so only code in this assembly can raise BeforeValueChanged; it does nothing
        /// when no handler is attached.
        /// </summary>
        internal void BeforeValueChange()
        {
            if (null != this.BeforeValueChanged)
            {
                this.BeforeValueChanged(this, new EventArgs());
            }
        }
    }

    /// <summary>
    /// Command whose Run has an empty body.
    /// </summary>
    public class LoadCommand : AbstractCommand
    {
        public override void Run()
        {
            
        }
    }
}
