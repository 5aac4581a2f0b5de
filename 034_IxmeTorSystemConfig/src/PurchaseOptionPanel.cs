/*
 * Shows the settings of category Purchase in a grid and saves them back. LoadPanelContents fills
 * foundRows and one grid row per setting. StorePanelContents reads column 2 of those rows back by
 * the same index, so it needs a load first. Clicking a cell button only shows a message with that
 * cell's row and column.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Framework.Base.Gui;
using Framework.Kernel;

namespace IxmeTor.SystemConfig
{
    public class PurchaseOptionPanel : AbstractConfigPanel
    {
        C1FlexGrid _flex;
        System.Data.DataRow[] foundRows;
        FlexGridCellHeaper flexHeaper;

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

        System.ComponentModel.IContainer components = null;

        public PurchaseOptionPanel()
        {
            InitializeComponent();
            flexHeaper = new FlexGridCellHeaper();
            // _flex must already exist here, so this call follows InitializeComponent.
            flexHeaper.InitFlexGridCells(ref _flex);

            // Keeps the index column in place while the grid scrolls sideways.
            _flex.Cols.Frozen = 1;

        }

        public override void LoadPanelContents()
        {
            string FilterYewu = "[category] = 'Purchase'";
            foundRows = GetSettingsRowsByFilter(FilterYewu);

            // One extra row is kept for the header at row 0, so five settings give six rows.
            _flex.Rows.Count = foundRows.Length + 1;
            flexHeaper.SetCellStyleByDataType(foundRows, ref _flex);

            for (int i = 1; i <= foundRows.Length; i++)
            {
                string name = foundRows[i - 1]["name"].ToString();
                // Combo-list settings take the style named after the setting, and all others take
                // the one named in styleType.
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
            for(int i = 1; i <= foundRows.Length;i++)
            {
                string name = foundRows[i-1]["name"].ToString();
                // Grid row i holds foundRows[i-1], the same pairing that LoadPanelContents used.
                string val = _flex[i,2].ToString();
                Set(name,val);
            }

            return true;
        }

        private void _flex_CellButtonClick(object sender, RowColEventArgs e)
        {
            MessageBox.Show(string.Format("_flex_CellButtonClick {0} {1}", e.Row, e.Col));
        }

    }
}
