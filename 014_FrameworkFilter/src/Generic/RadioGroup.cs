/*
 * Shows a row of radio buttons, optionally led by a bold caption, built from ItemData entries
 * whose JSON Value carries per-option flags: default, ignore and operate. Each button's Tag holds
 * its entry. Value exposes the checked entry's Number, and Result wraps that into a JSON filter
 * condition for the column described by Data. Set Caption and Height before DataSource, because
 * the setter reads them only while it creates the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Nii.JSON;

namespace Framework.Filter.Generic
{
    class RadioGroup : Panel
    {
        const int TOP = 3;

        const int SPACE = 3;

        const int LEFT = 10;

        IList<ItemData<JSONObject>> _dataSource;

        public IList<ItemData<JSONObject>> DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
                if (_dataSource != null)
                {
                    // Controls are placed left to right from x = 10, and each one advances the
                    // cursor by its width plus 3. Vertically each control is centred and then
                    // moved down 3: a panel 30 high with a control 24 high gives Top = 6.
                    int left = LEFT;

                    if (!String.IsNullOrEmpty(_caption))
                    {
                        Label lable = new Label();
                        lable.AutoSize = true;
                        lable.Text = _caption;
                        lable.Font = new System.Drawing.Font(this.Font.FontFamily, this.Font.Size, System.Drawing.FontStyle.Bold);
                        lable.Top = (this.Height - lable.Height) / 2 + TOP;
                        lable.Left = left;
                        this.Controls.Add(lable);
                        left += (lable.Width + SPACE);
                    }

                    foreach (ItemData<JSONObject> item in _dataSource)
                    {
                        RadioButton radio = new RadioButton();
                        radio.Name = item.Number;
                        radio.Text = item.Caption;
                        // The Tag keeps the ItemData so that CheckedItemData and the Value setter
                        // can read the option's flags back from the button.
                        radio.Tag = item;
                        radio.Checked = item.Value.optBoolean("default", false);
                        radio.Top = (this.Height - radio.Height) / 2 + TOP;
                        radio.Left = left;
                        radio.AutoSize = true;
                        this.Controls.Add(radio);
                        left += (radio.Width + SPACE);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the checked option's Number. It returns an empty string when nothing is checked
        /// or when the checked option has "ignore": true, so that choice contributes no filter
        /// value.
        /// </summary>
        public string Value
        {
            get
            {
                ItemData<JSONObject> item = this.CheckedItemData;
                if (item != null)
                {
                    if (!item.Value.optBoolean("ignore", false))
                    {
                        return item.Number;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
            // Walks the buttons in control order. A default option is checked and the walk
            // continues; a button whose Number equals the value is checked and the walk ends, and
            // WinForms unchecks its siblings. With A (default), B and C, setting "C" leaves C
            // checked; a value that matches nothing leaves A checked.
            set
            {
                foreach (Control control in this.Controls)
                {
                    RadioButton radioButton = control as RadioButton;
                    if (radioButton != null)
                    {
                        ItemData<JSONObject> item = radioButton.Tag as ItemData<JSONObject>;
                        if (item.Value.optBoolean("default", false))
                        {
                            radioButton.Checked = true;
                        }
                        else if (item.Number == value)
                        {
                            radioButton.Checked = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ItemData of the first checked button in control order, or null if none is
        /// checked.
        /// </summary>
        public ItemData<JSONObject> CheckedItemData
        {
            get
            {
                foreach (Control control in this.Controls)
                {
                    RadioButton radioButton = control as RadioButton;
                    if (radioButton != null && radioButton.Checked)
                    {
                        ItemData<JSONObject> item = radioButton.Tag as ItemData<JSONObject>;
                        return item;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Describes the column this group filters: Number is the column name and Value supplies
        /// its sysType.
        /// </summary>
        ItemData<JSONObject> _data;

        string _caption;

        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                _caption = value;
            }
        }

        public ItemData<JSONObject> Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// { "relation":"AND", "column":"CUSTNAME", "operate":"=", "values":["1231"], "extend":true}
        /// </summary>
        public JSONObject Result
        {
            // Returns null until Data is set. Otherwise relation is always AND and extend is
            // always true.
            get
            {
                if (_data != null)
                {
                    JSONObject json = new JSONObject().put("column", _data.Number).put("relation", "AND").put("sysType", _data.Value.optString("sysType")).put("extend", true);
                    // For date columns the checked option's Number becomes the operator itself,
                    // with an empty values array, so each choice names a date operator rather than
                    // a value.
                    if (_data.Value.optString("sysType") == "System.DateTime")
                    {
                        json.put("operate", this.Value);
                        json.put("values", new JSONArray());
                    }
                    else
                    {
                        // Other columns take the operator from the checked option's "operate"
                        // entry, defaulting to "=". Value is the only value, and it is an empty
                        // string when nothing usable is checked.
                        json.put("operate", this.CheckedItemData != null ? this.CheckedItemData.Value.optString("operate", "=") : "=");
                        json.put("values", new JSONArray().put(this.Value));
                    }
                    return json;
                }
                return null;
            }
            set
            {
                // A null condition resets the selection, and this still checks any default option.
                if (value == null)
                {
                    this.Value = string.Empty;
                }
                else if (_data != null && _data.Number == value.optString("column"))
                {
                    if (_data.Value.optString("sysType") == "System.DateTime")
                    {
                        this.Value = value.optString("operate");
                    }
                    else
                    {
                        this.Value = value.optJSONArray("values").optString(0);
                    }
                }
            }
        }

        #region Constructs

        public RadioGroup()
        {
            InitializeComponent();
        }

        public RadioGroup(System.ComponentModel.IContainer container)
        {
            // Registering with the container lets the container dispose this panel together with
            // its other components.
            container.Add(this);

            InitializeComponent();
        }

        public RadioGroup(Control control)
        {
            InitializeComponent();

            control.Controls.Add(this);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
