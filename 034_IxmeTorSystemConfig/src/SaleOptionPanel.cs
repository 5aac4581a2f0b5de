/*
 * Uses the same flow as the manufacturing panel, but for the category Sale. LoadPanelContents
 * selects the matching setting rows and fills the grid with a number, caption and current value
 * for each. StorePanelContents then saves column 2 of each row back under the setting's name.
 */
using Framework.Base.Gui;
using Framework.ActiveRecord;
using System.Windows.Forms;
using Framework.Kernel.CommonLib;
using C1.Win.C1FlexGrid;
using System.Data;

namespace IxmeTor.SystemConfig
{
	/// <summary>
	/// 销售选项设置面板，回答一些选项设置
	/// </summary>
	public class SaleOptionPanel : AbstractConfigPanel
	{
        /// <summary>
        /// Set by LoadPanelContents and read again by StorePanelContents, which relies on its order
        /// matching the grid rows.
        /// </summary>
        System.Data.DataRow[] foundRows;
        FlexGridCellHeaper flexHeaper;
        private C1FlexGrid _flex;
        private System.ComponentModel.IContainer components = null;
        

		public SaleOptionPanel()
		{
            InitializeComponent();

            flexHeaper = new FlexGridCellHeaper();
            flexHeaper.InitFlexGridCells(ref _flex);
            _flex.Cols.Frozen = 1;
        }

        public override void LoadPanelContents()
        {
            string filter = "[category] = 'Sale'";
            foundRows = this.GetSettingsRowsByFilter(filter);
            // Adds one extra row for the header; with no matching settings only row 0 remains and
            // both loops do nothing.
            _flex.Rows.Count = foundRows.Length + 1;
            flexHeaper.SetCellStyleByDataType(foundRows, ref _flex);
            for (int i = 1; i <= foundRows.Length; i++)
            {
                string name = foundRows[i - 1]["name"].ToString();
                string styleName = (bool)foundRows[i - 1]["IsComboList"] ? foundRows[i - 1]["name"].ToString() : foundRows[i - 1]["styleType"].ToString();
                _flex[i, 0] = i;
                _flex[i, 1] = this.GetSettingsCaption(name);
                _flex[i, 2] = this.Get<string>(name, "");
                CellRange cr = _flex.GetCellRange(i, 2);
                cr.Style = _flex.Styles[styleName];
            }
            _flex.AutoSizeCols();
        }

        public override bool StorePanelContents()
        {
            for (int i = 1; i <= foundRows.Length; i++)
            {
                string name = foundRows[i - 1]["name"].ToString();
                // Grid row i is saved under the name in foundRows[i - 1], so row 2 goes to the
                // second selected setting, and the value is stored as text.
                Set<string>(name, _flex[i, 2].ToString());
            }
            return true;
        }

        /// <summary>
        /// Shows the clicked cell's row and column, e.g. "_flex_CellButtonClick 2 2" for a button
        /// in the second setting's value cell.
        /// </summary>
        private void _flex_CellButtonClick(object sender, RowColEventArgs e)
        {
            MessageBox.Show(string.Format("_flex_CellButtonClick {0} {1}", e.Row, e.Col));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this._flex = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this._flex)).BeginInit();
            this.SuspendLayout();
            // 
            // _flex
            // 
            this._flex.ColumnInfo = "10,1,0,0,0,85,Columns:";
            this._flex.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flex.Location = new System.Drawing.Point(0, 0);
            this._flex.Name = "_flex";
            this._flex.Rows.DefaultSize = 17;
            this._flex.Size = new System.Drawing.Size(601, 475);
            this._flex.TabIndex = 0;
            this._flex.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this._flex_CellButtonClick);
            // 
            // PurchaseOptionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._flex);
            this.Name = "PurchaseOptionPanel";
            this.Size = new System.Drawing.Size(601, 475);
            ((System.ComponentModel.ISupportInitialize)(this._flex)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
