/*
 * Shows a lookup grid in a drop-down form and pushes the picked row into the owner drop-down
 * control. When the form opens, OnOpen picks a query from the owner's EditValue and Value and
 * loads rows through the GridControl. Selection changes and clicks copy the DisplayMember column
 * into the owner's Value and the ValueMember column into its EditValue; a click also closes the
 * form. Scrolling asks the grid to fetch more rows, and hiding the form calls the owner's
 * BeforeValueChange before the base handling runs.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1Input;
using System.Data;

namespace Framework.Picklist
{
    class DropDownForm : C1.Win.C1Input.DropDownForm
    {
        /// <summary>
        /// Column whose cell goes into the owner's Value on a pick; it must name a column of the
        /// bound table.
        /// </summary>
        private string _displayMember;
        /// <summary>
        /// 内容字段。
        /// </summary>
        public string DisplayMember
        {
            get { return _displayMember; }
            set { _displayMember = value; }
        }

        /// <summary>
        /// Column whose cell goes into the owner's EditValue on a pick; OnOpen later converts a
        /// non-blank EditValue to an int id.
        /// </summary>
        private string _valueMember;
        /// <summary>
        /// 值字段。
        /// </summary>
        public string ValueMember
        {
            get { return _valueMember; }
            set { _valueMember = value; }
        }

        /// <summary>
        /// 获取FlexGrid。
        /// </summary>
        public GridControl FlexGrid
        {
            get { return c1FlexGrid; }
        }

        #region 属性窗体设计器

        private GridControl c1FlexGrid;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1FlexGrid = new Framework.Picklist.GridControl();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // c1FlexGrid
            // 
            this.c1FlexGrid.ColumnInfo = "10,1,0,0,0,0,Columns:";
            this.c1FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1FlexGrid.Location = new System.Drawing.Point(0, 0);
            this.c1FlexGrid.Name = "c1FlexGrid";
            this.c1FlexGrid.Rows.DefaultSize = 18;
            this.c1FlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.c1FlexGrid.Size = new System.Drawing.Size(292, 273);
            this.c1FlexGrid.TabIndex = 0;
            // 
            // DropDownForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.c1FlexGrid);
            this.Name = "DropDownForm";
            this.Options = ((C1.Win.C1Input.DropDownFormOptionsFlags)((((C1.Win.C1Input.DropDownFormOptionsFlags.ShowOnFocus | C1.Win.C1Input.DropDownFormOptionsFlags.AutoCloseDown) 
            | C1.Win.C1Input.DropDownFormOptionsFlags.CloseChildren) 
            | C1.Win.C1Input.DropDownFormOptionsFlags.OwnerPenIsDashed)));
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion  
      
        #endregion

        /// <summary>
        /// 创建DropDownForm新实例。
        /// </summary>
        public DropDownForm() : base()
        {
            InitializeComponent();

            // With sorting off, rows stay in the order LookupData loaded them. Scroll-driven
            // loading depends on that order, because it compares the top row index with the count
            // of loaded rows.
            FocusControl = c1FlexGrid;
            c1FlexGrid.AutoResize = false;
            c1FlexGrid.ShowRowHead = true;
            c1FlexGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            c1FlexGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;

            // SelChange updates the owner while the selection moves; Click does the same and then
            // closes the form.
            c1FlexGrid.SelChange += new EventHandler(c1FlexGrid_SelChange);
            c1FlexGrid.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(c1FlexGrid_AfterScroll);

            this.c1FlexGrid.Click += new System.EventHandler(this.c1FlexGrid_Click);
        }

        private void c1FlexGrid_Click(object sender, EventArgs e)
        {
            // Row 0 is the header row, so only rows from 1 up count as a pick. A source that is
            // empty or not a DataTable clears both owner values instead.
            if (this.c1FlexGrid.Row > 0 && FlexGrid.DataSource is DataTable && ((DataTable)FlexGrid.DataSource).Rows.Count > 0)
            {
                (((DropDownControl)base.OwnerControl)).Value = c1FlexGrid.Rows[c1FlexGrid.Row][_displayMember];
                (((DropDownControl)base.OwnerControl)).EditValue = c1FlexGrid.Rows[c1FlexGrid.Row][_valueMember];
            }
            else
            {
                (((DropDownControl)base.OwnerControl)).Value = null;
                (((DropDownControl)base.OwnerControl)).EditValue = null;
            }

            // Closes whether a row was picked or the owner values were cleared.
            CloseDropDown();
        }

        private void c1FlexGrid_AfterScroll(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            // Hands the new top row to LookupData so it can fetch the next batch before the user
            // scrolls past the loaded rows.
            this.c1FlexGrid.Visit();
        }

        private void c1FlexGrid_SelChange(object sender, EventArgs e)
        {
            // Same rule as the click handler, but the form stays open, so arrow keys or
            // SelectNextRow update the owner while browsing.
            if (this.c1FlexGrid.Row > 0 && FlexGrid.DataSource is DataTable && ((DataTable)FlexGrid.DataSource).Rows.Count > 0)
            {
                (((DropDownControl)base.OwnerControl)).Value = c1FlexGrid.Rows[c1FlexGrid.Row][_displayMember];
                (((DropDownControl)base.OwnerControl)).EditValue = c1FlexGrid.Rows[c1FlexGrid.Row][_valueMember];
            }
            else
            {
                (((DropDownControl)base.OwnerControl)).Value = null;
                (((DropDownControl)base.OwnerControl)).EditValue = null;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The owner's BeforeValueChange runs only when the form hides, and before the base
            // handling of the visibility change.
            if (!this.Visible)
            {
                ((DropDownControl)base.OwnerControl).BeforeValueChange();
            }

            base.OnVisibleChanged(e);
        }

        protected override void OnOpen(EventArgs e)
        {
            // Only an empty grid looks at EditValue. A non-null DataSource is cast to DataTable
            // here, so it must be one.
            if (c1FlexGrid.DataSource == null || ((DataTable)c1FlexGrid.DataSource).Rows.Count < 1)
            {
                // All rows ("*") are queried when EditValue is null, or when EditValue is blank
                // and Value is null or its text is empty.
                if (((DropDownControl)base.OwnerControl).EditValue == null || (string.IsNullOrEmpty(((DropDownControl)base.OwnerControl).EditValue.ToString()) && (((DropDownControl)base.OwnerControl).Value == null || string.IsNullOrEmpty(((DropDownControl)base.OwnerControl).Value.ToString()))))
                {
                    c1FlexGrid.Query("*");
                }
                else if (!string.IsNullOrEmpty(((DropDownControl)base.OwnerControl).EditValue.ToString()))
                {
                    // A non-blank EditValue is loaded by id; Convert.ToInt32 throws when it is not
                    // numeric.
                    FlexGrid.QueryByIds(new int[] { Convert.ToInt32(((DropDownControl)base.OwnerControl).EditValue) });
                }
                else if (!string.IsNullOrEmpty(((DropDownControl)base.OwnerControl).Value.ToString()))
                {
                    // Reached only when EditValue is blank and Value has text; that text becomes
                    // the search keyword.
                    FlexGrid.Query(((DropDownControl)base.OwnerControl).Value.ToString());
                }
            }
            else
            {
                // An unchanged keyword returns LookupData's cached result without calling the
                // service; an emptied box lists all rows again.
                if (!string.IsNullOrEmpty(Convert.ToString(((DropDownControl)base.OwnerControl).Value)))
                {
                    FlexGrid.Query(((DropDownControl)base.OwnerControl).Value.ToString());
                }
                else
                {
                    c1FlexGrid.Query("*");
                }
            }

            // Base open runs after the grid is filled, so the form shows the queried rows.
            base.OnOpen(e);
        }

        public void SelectNextRow()
        {
            // Stops at the last row. With Rows.Count 5 the indexes run to 4, so Row 4 does not
            // advance.
            if (c1FlexGrid.Row < c1FlexGrid.Rows.Count - 1)
            {
                c1FlexGrid.Select(c1FlexGrid.Row + 1, c1FlexGrid.Col);
            }
        }

        public void SelectPreRow()
        {
            // Stops at row 1, the first data row, so the header row is never selected.
            if (c1FlexGrid.Row > 1)
            {
                c1FlexGrid.Select(c1FlexGrid.Row - 1, c1FlexGrid.Col);
            }
        }
    }
}
