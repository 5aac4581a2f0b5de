/*
 * Wraps the C1 flex grid so that a list of FlexColumn definitions sets up its columns, and adds a
 * right-click menu that deletes selected rows or saves the grid as an Excel file. The column list
 * is applied in the DataSource setter just before binding, so Columns must be filled before
 * DataSource is set. GetMergedRange and GetData share the doingMerge and columnIndex fields:
 * during a merge check, GetData returns combined text so that cells merge only when the merging
 * column also matches. ReadOnly switches editing, adding, deleting, dragging and the delete menu
 * item together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

namespace Framework.WinControls.C1
{
    [ComVisible(true)]
    public class FlexGrid : C1FlexGrid
    {
        #region Fields
        /// <summary>
        /// Owns the context menu, so disposing it in Dispose also releases the menu.
        /// </summary>
        private IContainer components = null;
        private List<FlexColumn> _flexColumns = new List<FlexColumn>();
        private List<Control> _editors = new List<Control>();
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private bool readOnly = false;
        /// <summary>
        /// AllowAddNew as it was when the grid last became read-only, restored when ReadOnly is
        /// cleared.
        /// </summary>
        private bool addNewUnlocked;
        /// <summary>
        /// Index of the column whose merged range is being computed; GetData reads it only while
        /// doingMerge is true.
        /// </summary>
        private int columnIndex;
        private bool doingMerge = false;
        #endregion

        #region Constructors
        public FlexGrid()
            : base()
        {
            // This call is required by the Designer.

            this.InitializeComponent();
        }
        

        /// <summary>
        /// Registers the grid with the container so the container disposes it; a null container
        /// throws before InitializeComponent runs.
        /// </summary>
        public FlexGrid(IContainer container)
        {
            container.Add(this);         
            this.InitializeComponent();
            
        }
        #endregion


        #region Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);   // call the default dispose method
        }

        #region Designer Generated Code

        /// <summary>
        /// AutoGenerateColumns is off, so only columns set up from Columns in the DataSource setter
        /// carry captions and settings. AutoSizeRow(0) runs after WordWrap is on, so the header row
        /// is tall enough for wrapped captions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] { this.deleteToolStripMenuItem, this.exportToolStripMenuItem });
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(153, 48);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deleteToolStripMenuItem.Text = "删除选中行";
            this.deleteToolStripMenuItem.Click +=new EventHandler(ToolStripMenuItemDelete);

            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exportToolStripMenuItem.Text = "导出为Excel...";
            this.exportToolStripMenuItem.Click +=new EventHandler(ToolStripMenuItemExcel);

            this.BackColor = Color.White;
            this.BorderStyle = global::C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.ForeColor = Color.Black;

            this.Rows.DefaultSize = 18;
            this.AutoGenerateColumns = false;

            this.MouseClick += new MouseEventHandler(FlexGrid_MouseClick); 
            //
            // FlexGrid
            //
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

            this.Styles.Normal.WordWrap = true;
            this.AutoSizeRow(0);
        }
        #endregion
        #endregion


        #region Properties
        public IList<FlexColumn> Columns
        {
            get { return _flexColumns; }
        }

        public List<Control> Editors
        {
            set { _editors = value; }
            get { return _editors; }
        }

        /// <summary>
        /// Set Columns before this property: the setter applies them and only then binds.
        /// </summary>
        public object DataSource
        {
            get { return base.DataSource; }
            set
            {
                // Every column except the row header at index 0 starts hidden, so any column not
                // named in Columns stays hidden after binding.
                for (int i = 1; i < Cols.Count; i++)
                {
                    Cols[i].Visible = false;
                }

                int left = 1;
                foreach (FlexColumn column in _flexColumns)
                {
                    global::C1.Win.C1FlexGrid.Column col;
                    if (!this.Cols.Contains(column.FieldName))
                    {
                        // A definition with no existing column takes the first unnamed column from
                        // index 1 to 9; once none is left, a new column is appended. Example: with
                        // indexes 1 and 2 already named, the next new field takes column 3.
                        while (left < 10 && !string.IsNullOrEmpty(Cols[left].Name))
                        {
                            ++left;
                        }
                        if (left < 10)
                        {
                            col = Cols[left];
                            ++left;
                        }
                        else
                        {
                            col = Cols.Add();
                        }
                    }
                    else
                    {
                        col = Cols[column.FieldName];
                    }

                    col.Caption = column.Caption;
                    col.AllowDragging = column.AllowDragging;
                    col.AllowEditing = column.AllowEditing;
                    col.AllowMerging = column.AllowMerging;
                    col.AllowResizing = column.AllowResizing;
                    col.AllowSorting = column.AllowSorting;
                    col.ComboList = column.ComboList;
                    col.DataMap = column.DataMap;
                    // Type names are matched ignoring case; an unknown name sets DataType to null
                    // instead of throwing.
                    col.DataType = Type.GetType(column.DataType, false, true);
                    col.EditMask = column.EditMask;
                    col.Editor = column.Editor;
                    col.Format = column.Format;
                    col.Name = column.FieldName;
                    col.Selected = column.Selected;
                    col.Sort = column.Sort;
                    SetStyle(col.Style, column.Style);
                    col.TextAlign = column.TextAlign;
                    col.TextAlignFixed = TextAlignEnum.CenterCenter;
                    // Keeps the FlexColumn's own Name, while the grid column is named by
                    // FieldName.
                    col.UserData = column.Name;
                    col.Visible = column.Visible;
                    col.Width = column.Width;
                }

                base.DataSource = value;
            }
        }
        
        public bool ShowRowHead
        {
            set{
                this.Cols[0].Visible = value;
                // The width is set to the font height whether the header column is shown or
                // hidden.
                this.Cols[0].Width = Font.Height;
                }
            get {return this.Cols[0].Visible ;}
        }

        public bool EnableDelete
        {
            set{
                deleteToolStripMenuItem.Enabled= value;
                }
            get {return deleteToolStripMenuItem.Enabled ;}
        }

        public bool ReadOnly
        {
            get { return this.readOnly; }
            // Read-only turns off add, delete, drag and edit and the delete menu item; clearing it
            // turns them back on, adding only where the grid allowed it before (a bill whose lines
            // come from elsewhere has no new-row template).
            set 
            {
                if (value)
                {
                    // The saved value is taken only when going from editable to read-only, so
                    // setting true twice does not overwrite it with false.
                    if (!this.readOnly) this.addNewUnlocked = this.AllowAddNew;
                    this.AllowAddNew = false;
                    this.AllowDelete = false;
                    this.AllowDragging = AllowDraggingEnum.None;
                    this.AllowEditing = false;
                    this.deleteToolStripMenuItem.Enabled = false;
                }
                else
                {
                    if (this.readOnly) this.AllowAddNew = this.addNewUnlocked;
                    this.AllowDelete = true;
                    this.AllowDragging = AllowDraggingEnum.Columns;
                    this.AllowEditing = true;
                    this.deleteToolStripMenuItem.Enabled = true;
                }
                this.readOnly = value;
            }
        }

        public int FixedColNums
        {
            set { this.Cols.Frozen = value; }
        }
        #endregion


        private void SetStyle(global::C1.Win.C1FlexGrid.CellStyle dcStyle, global::C1.Win.C1FlexGrid.CellStyle scStyle)
        {
            dcStyle.BackColor = scStyle.BackColor;
            dcStyle.Font = scStyle.Font;
            dcStyle.ForeColor = scStyle.ForeColor;
            dcStyle.Margins = scStyle.Margins;
            dcStyle.WordWrap = scStyle.WordWrap;
        }

        /// <summary>
        /// Columns without AllowMerging get an empty range and never merge. For the others, the
        /// flag is set only for the duration of the base call, so only GetData calls made during
        /// that call return combined text.
        /// </summary>
        public override global::C1.Win.C1FlexGrid.CellRange GetMergedRange(int row, int col, bool clip)
        {
            if (this.Cols[col] != null && this.Cols[col].AllowMerging)
            {
                columnIndex = this.Cols[col].Index;
                doingMerge = true;
                global::C1.Win.C1FlexGrid.CellRange cr = base.GetMergedRange(row, col, clip);
                doingMerge = false;
                return cr;
            }
            return new global::C1.Win.C1FlexGrid.CellRange();
        }
        public override object GetData(int row, int col)
        {
            if (row < 0) return null;
            if (col < 0) return null;
            // While merging column M, any other column's value becomes its display text plus M's
            // display text in the same row. Example: "A" beside M text "X" gives "AX", so it
            // matches "A" beside "Y" only if M matches too.
            if (doingMerge && columnIndex > -1 && col != columnIndex)
                return base.GetDataDisplay(row, col) + base.GetDataDisplay(row, columnIndex);
            else
                return base.GetData(row, col);
        }
        #region SetRowColData
        public bool SetRowColData(int row, int col, object value)
        {
            // When the column's editor is a NumericTextBox, its Format is copied to the column
            // before the value is stored, so the shown value uses the editor's format.
            NumericTextBox nb = this.Cols[col].Editor as NumericTextBox;
            if(null != nb && this.Cols[col].Format != nb.Format) this.Cols[col].Format = nb.Format;
            return SetData(row, col, value);
        }

        public bool SetRowColNameData(int row, string colName, object value)
        {
            NumericTextBox nb = this.Cols[colName].Editor as NumericTextBox;
            if (null != nb && this.Cols[colName].Format != nb.Format) this.Cols[colName].Format = nb.Format;
            return SetData(row, colName, value);
        }
        #endregion
        #region GetRowColData

        public object GetRowColData(int row, int col)
        {
            return GetData(row, col);
        }

        public object GetRowColNameData(int row, string colName)
        {
            return GetData(row, colName);
        }
        #endregion
        #region GetSummaryColValue

        /// <summary>
        /// Parses each cell's text with double.Parse, so text that is not a number throws. The
        /// message goes to Trace and the exception is rethrown. Example: 1.5, DBNull and "2" give
        /// 3.5; a grid with only the header row gives 0.
        /// </summary>
        public object GetSummaryColValue(int col)
        {
            // Row 0 is the fixed header and is skipped. Null and empty (DBNull) cells are ignored.
            double intSummary = 0;
            try
            {
                for (int i = 1; i < this.Rows.Count; i++)
                {
                    if (this.Rows[i][col] != null && !(this.Rows[i][col] is DBNull))
                    {
                        intSummary += double.Parse(((object)this.Rows[i][col]).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                throw;
            }
            return intSummary;
        }

        /// <summary>
        /// Same as GetSummaryColValue, but the column is found by name.
        /// </summary>
        public object GetSummaryColNameValue(string colName)
        {
            double intSummary = 0;
            try
            {
                for (int i = 1; i < this.Rows.Count; i++)
                {
                    if (this.Rows[i][colName] != null && !(this.Rows[i][colName] is DBNull))
                    {
                        intSummary += double.Parse(((object)this.Rows[i][colName]).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                throw;
            }
            return intSummary;
        }
        #endregion


        public override bool PreProcessMessage(ref Message msg)
        {
            // For message 256, WParam is read as a key; Enter is reported as handled here, so the
            // base grid never sees it. All other messages go to the base method.
            if (msg.Msg == 256)
            {
                KeyEventArgs keyArg = new KeyEventArgs((Keys)msg.WParam.ToInt32());
                if ((Keys.Enter == keyArg.KeyCode))
                {
                    return true;
                }
            }
            return base.PreProcessMessage(ref msg);
        }
        
        #region DataGrid event DataHandling
        private void FlexGrid_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the right button opens the menu, at the click point.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                contextMenuStrip.Show(this, e.X, e.Y);
            }
        }

        private void ToolStripMenuItemDelete(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            if(null != menu )
            {
                if (menu == this.deleteToolStripMenuItem)
                {
                    // Drawing is off while the rows are removed and back on afterwards, so the
                    // grid repaints once at the end.
                    this.Redraw = false;
                    foreach (Row row in Rows.Selected)
                    {
                        this.Rows.Remove(row.Index);
                    }
                    this.Redraw = true;
                }
            }
            
        }

        private void ToolStripMenuItemExcel(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();

            saveDialog.Filter = "Excel(*.xls)|*.xls";
            saveDialog.DefaultExt = "xls";
            saveDialog.FileName = "Book1.xls";
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                // Fixed cells are included, so the header captions are written to the file. If the
                // dialog is cancelled, nothing is saved.
                SaveExcel(saveDialog.FileName, global::C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells);
            }
        }

        #endregion
}}
