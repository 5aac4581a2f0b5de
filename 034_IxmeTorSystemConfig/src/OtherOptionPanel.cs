/*
 * Shows the settings of category Other in a grid and saves them back. The constructor builds the
 * grid. LoadPanelContents filters the settings rows into foundRows and fills one grid row per
 * setting. StorePanelContents walks the same foundRows by the same index to save column 2, so a
 * load must come before any store.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Framework.Base.Gui;

namespace IxmeTor.SystemConfig
{
    public class OtherOptionPanel :  AbstractConfigPanel
    {
        System.Data.DataRow[] foundRows;
        FlexGridCellHeaper flexHeaper;
        C1FlexGrid _flex;
        System.ComponentModel.IContainer components = null;

        public OtherOptionPanel()
        {
            InitializeComponent();
            flexHeaper = new FlexGridCellHeaper();
            // This runs after InitializeComponent because that method creates _flex.
            flexHeaper.InitFlexGridCells(ref _flex);
            _flex.Cols.Frozen = 1;
        }

        public override void LoadPanelContents()
        {
            string FilterYewu = "[category] = 'Other'";
            foundRows = GetSettingsRowsByFilter(FilterYewu);

            // Grid row 0 is kept for the header, so setting k sits in grid row k+1; three settings
            // give four rows.
            _flex.Rows.Count = foundRows.Length + 1;
            flexHeaper.SetCellStyleByDataType(foundRows, ref _flex);

            for (int i = 1; i <= foundRows.Length; i++)
            {
                string name = foundRows[i - 1]["name"].ToString();
                // Combo-list settings use a grid style named after the setting itself, and all
                // others use the style named in styleType.
                string styleType = (bool)foundRows[i - 1]["IsComboList"] ? foundRows[i - 1]["name"].ToString() : foundRows[i - 1]["styleType"].ToString();
                _flex[i, 0] = i;
                _flex[i, 1] = GetSettingsCaption(name);
                _flex[i, 2] = Get<string>(name,"");
                CellRange autoSewCell = _flex.GetCellRange(i,2);
                autoSewCell.Style = _flex.Styles[styleType];
            }
            _flex.AutoSizeCols();
        }

        public override bool StorePanelContents()
        {
            for (int i = 1; i <= foundRows.Length; i++)
            {
                string name = foundRows[i - 1]["name"].ToString();
                // Grid row i holds foundRows[i - 1], the same pairing that LoadPanelContents used.
                string val = _flex[i,2].ToString();
                Set(name,val);
            }
            return true;
        }

        #region 界面自动生成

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
            this._flex = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this._flex)).BeginInit();
            this.SuspendLayout();
            // 
            // _flex
            // 
            this._flex.ColumnInfo = "10,1,0,0,0,85,Columns:0{Width:50;}\t1{Width:308;}\t2{Width:179;}\t";
            this._flex.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flex.Location = new System.Drawing.Point(0, 0);
            this._flex.Name = "_flex";
            this._flex.Rows.DefaultSize = 17;
            this._flex.Size = new System.Drawing.Size(601, 475);
            this._flex.TabIndex = 0;
            // 
            // OtherOptionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._flex);
            this.Name = "StockOptionPanel";
            this.Size = new System.Drawing.Size(601, 475);
            ((System.ComponentModel.ISupportInitialize)(this._flex)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
