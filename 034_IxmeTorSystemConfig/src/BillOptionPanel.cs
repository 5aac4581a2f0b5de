/*
 * Shows the settings of category Bill as numbered rows of caption and value, and writes edited
 * values back through the base class. The constructor formats the grid with FlexGridCellHeaper.
 * LoadPanelContents fills the grid and caches the matched rows in foundRows. StorePanelContents
 * reads that cache, so it needs a prior load.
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
	public class BillOptionPanel : AbstractConfigPanel
	{
		private DataRow[] foundRows;
		private FlexGridCellHeaper flexHeaper;
		private C1FlexGrid _flex;
		private System.ComponentModel.IContainer components = null;

		public BillOptionPanel()
			: base()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			flexHeaper = new FlexGridCellHeaper();
			flexHeaper.InitFlexGridCells(ref _flex);
			// Keeps one column in place while the grid scrolls sideways.
			this._flex.Cols.Frozen = 1;
		}


		public override void LoadPanelContents()
		{
			//读取
			string filter = "[category] = 'Bill'";
			foundRows = base.GetSettingsRowsByFilter( filter );
			this._flex.Rows.Count = foundRows.Length + 1;

			//设置单元格的风格
			flexHeaper.SetCellStyleByDataType(foundRows , ref _flex);		

			// The styles were built just above, so this loop can attach them to cells by name.
			for( int i = 1; i <= foundRows.Length; i++)
			{
				string sname = foundRows[i-1]["name"].ToString();
				// IsComboList picks the style named after the setting itself, which the comboList
				// case creates. Other rows use the shared style of their type.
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
				base.Set( sname , this._flex[i, 2].ToString() ); 
			}
			
			return true;
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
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

		#region Windows 窗体设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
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
