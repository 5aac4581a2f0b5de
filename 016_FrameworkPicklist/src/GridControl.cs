/*
 * Binds a grid to a LookupData built from a JSON view and runs keyword and id searches through it.
 * Setting View adds a column for each control that has a field, creates the LookupData from the
 * view's dataset, condition and order, and binds the grid to its data table. Query and QueryByIds
 * rebind the grid after each search. Visit hands the top visible row to LookupData for incremental
 * loading.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.C1FlexGrid;

using Framework.Kernel;
using Framework.WinControls.C1;
using Nii.JSON;


namespace Framework.Picklist
{
    class GridControl : FlexGrid
    {
        private JSONObject _view;

        private LookupData _lookupData;
        internal LookupData LookupData
        {
            get { return _lookupData; }
            set { _lookupData = value; }
        }

        /// <summary>
        /// Forwards to LookupData, which exists only after View has been set; before that both
        /// accessors throw.
        /// </summary>
        public string LogicCondition
        {
            get { return _lookupData.LogicCondition; }
            set { LookupData.LogicCondition = value; }
        }

        public Row SelectRow
        {
            get
            {
                // RowSel is -1 when nothing is selected, and null is returned then.
                if (this.RowSel > -1)
                {
                    return Rows[RowSel];
                }

                return null;
            }
        }

        public JSONObject View
        {
            get { return _view; }
            set
            {
                // A null view is ignored, and the previous view and data stay in place.
                if (value != null)
                {
                    _view = value;

                    JSONObject controls = _view.optJSONObject("controls");
                    if (controls != null)
                    {
                        for (int i = 0; i < controls.Count; i++)
                        {
                            JSONObject options = controls.optJSONObject(controls[i]);
                            if (options.has("field"))
                            {
                                FlexColumn column = new FlexColumn();
                                // A field holds dot-separated parts, and the part after the first
                                // dot is the column name: "Table.number" gives "number". A field
                                // without a dot throws.
                                string[] fieldName = options.optString("field").Split('.');
                                column.FieldName = fieldName[1];
                                JSONObject propertys = options.optJSONObject("propertys");
                                column.Caption = StringParser.Parse(propertys.optString("Caption", string.Empty));
                                column.Width = propertys.optInt("Width", 100);
                                column.Visible = propertys.optBoolean("Visible", false);
                                // TextAlignment must name a TextAlignEnum member, or Enum.Parse
                                // throws; when it is absent, LeftCenter is used.
                                column.TextAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), propertys.optString("TextAlignment", "LeftCenter"));
                                column.Format = propertys.optString("FormatString");
                                Columns.Add(column);
                            }
                        }
                    }

                    _lookupData = new LookupData(_view.optString("dataset"));
                    _lookupData.ViewCondition = _view.optString("condition");
                    _lookupData.Order = _view.optString("order");
                    base.DataSource = _lookupData.DataSource;
                }
            }
        }

        public GridControl()
        {
            // One fixed column forms the row header, as wide as one line of the font.
            Cols.Fixed = 1;
            BackColor = Color.White;

            Cols[0].Width = Font.Height;

            ShowCursor = true;
            AllowEditing = false;

            BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

            SelectionMode = SelectionModeEnum.Row;
            Select(0, 0, 0, 0, false);
            AutoSearch = AutoSearchEnum.FromCursor;
        }

        public int Query(string keyword)
        {
            int count = 0;

            // A blank or whitespace keyword clears the grid and returns 0 without calling
            // LookupData. A null keyword throws on Trim.
            if (string.IsNullOrEmpty(keyword.Trim()))
            {
                this.DataSource=  null;
            }
            else
            {
                count = _lookupData.Query(keyword.Trim());
                // Rebinds after each query because LookupData.Query can replace its whole DataSet,
                // which would leave the previously bound table detached.
                base.DataSource = _lookupData.DataSource;
            }

            return count;
        }

        public void QueryByIds(int[] ids)
        {
            if (ids.Length > 0)
            {
                // Binds the table the service returns directly, not LookupData's cached table, so
                // later scroll loading does not add rows to it.
                base.DataSource = _lookupData.QueryByIds(ids);
            }
            else
            {
                base.DataSource = null;
            }
        }

        public void Visit()
        {
            if (_lookupData != null)
            {
                _lookupData.Visit(TopRow);
            }
        }
    }
}
