/*
 * Lists the settings whose category is ARAP in a grid of row number, caption and value, and saves
 * edited values back. The constructor shapes the grid through FlexGridCellHeaper.
 * LoadPanelContents fills it and keeps the matching rows in foundRows, which StorePanelContents
 * walks, so a load must run before a store.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Framework.Base.Gui;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

namespace IxmeTor.SystemConfig
{
	public class ARAPOptionPanel : AbstractConfigPanel
	{
		private C1FlexGrid _flex;
		private DataRow[] foundRows;
		private FlexGridCellHeaper flexHeaper;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this._flex = new C1FlexGrid();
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
			// StockOptionPanel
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

		private System.ComponentModel.IContainer components = null;

		public ARAPOptionPanel()
			: base()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			flexHeaper = new FlexGridCellHeaper();
			// InitFlexGridCells needs _flex to exist, so it must come after InitializeComponent.
			flexHeaper.InitFlexGridCells(ref _flex);
			this._flex.Cols.Frozen = 1;
		}

		public override void LoadPanelContents()
		{
			//读取
			string filter = "[category] = 'ARAP'";
			foundRows = base.GetSettingsRowsByFilter( filter );
			// Row 0 is the header and row i shows foundRows[i-1], so 4 settings give 5 rows.
			this._flex.Rows.Count = foundRows.Length + 1;

			//设置单元格的风格
			flexHeaper.SetCellStyleByDataType(foundRows , ref _flex);		

			for( int i = 1; i <= foundRows.Length; i++)
			{
				string sname = foundRows[i-1]["name"].ToString();
				// A combo-list setting uses the style keyed by its own name, which the comboList
				// case of SetCellStyleByDataType creates.
				string styleType = ((bool)(foundRows[i-1]["IsComboList"])==true) 
					? foundRows[i-1]["name"].ToString() : foundRows[i-1]["styleType"].ToString();

				this._flex[i, 0] = i;
				this._flex[i, 1] = base.GetSettingsCaption( sname );
				this._flex[i, 2] = base.Get( sname , "");

				CellRange range = _flex.GetCellRange(i, 2);	// only one cell in this range
				range.Style = _flex.Styles[ styleType ];
			}
			
			this._flex.AutoSizeCols();
		}

		public override bool StorePanelContents()
		{
			for( int i = 1 ; i <= this.foundRows.Length ; i++)
			{
				string sname = foundRows[i-1]["name"].ToString();
				// Each value is stored as its cell's text.
				base.Set( sname , this._flex[i, 2].ToString() ); 
			}
			
			return true;
		}
	}
}
