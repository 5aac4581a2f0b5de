/*
 * Edits the Company category settings in a grid of row number, caption and value, and saves them
 * back. The constructor prepares the grid with FlexGridCellHeaper. LoadPanelContents fills the
 * grid and stores the matched rows in foundRows. StorePanelContents reuses those rows to map each
 * grid row back to its setting name, so it depends on a prior load. Clicking a cell button only
 * shows that cell's row and column in a message box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Framework.Base.Gui;

using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;

namespace IxmeTor.SystemConfig
{
	public class CompanyOptionPanel : AbstractConfigPanel
	{
		private C1FlexGrid _flex;
		private System.Data.DataRow[] foundRows;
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
			this._flex = new C1.Win.C1FlexGrid.C1FlexGrid();
			((System.ComponentModel.ISupportInitialize)(this._flex)).BeginInit();
			this.SuspendLayout();
			// 
			// _flex
			// 
			this._flex.ColumnInfo = "10,1,0,0,0,85,Columns:0{Width:44;}" + "\t";
			this._flex.Dock = System.Windows.Forms.DockStyle.Fill;
			this._flex.Location = new System.Drawing.Point(0, 0);
			this._flex.Name = "_flex";
			this._flex.Rows.DefaultSize = 17;
			this._flex.Size = new System.Drawing.Size(601, 506);
			this._flex.TabIndex = 0;
			this._flex.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this._flex_CellButtonClick);
			// 
			// CompanyOptionPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._flex);
			this.Name = "CompanyOptionPanel";
			this.Size = new System.Drawing.Size(601, 506);
			((System.ComponentModel.ISupportInitialize)(this._flex)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	
		private System.ComponentModel.IContainer components = null;

		public CompanyOptionPanel()
			: base()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			flexHeaper = new FlexGridCellHeaper();
			flexHeaper.InitFlexGridCells(ref _flex);
			this._flex.Cols.Frozen = 1;
		}

		public override void LoadPanelContents()
		{
			//读取
			string filter = "[category] = 'Company'";
			foundRows = base.GetSettingsRowsByFilter( filter );
			// One header row plus one row per setting.
			this._flex.Rows.Count = foundRows.Length + 1;

			//设置单元格的风格
			flexHeaper.SetCellStyleByDataType(foundRows , ref _flex);		

			for( int i = 1; i <= foundRows.Length; i++)
			{
				string sname = foundRows[i-1]["name"].ToString();
				// Combo-list settings take the style named after the setting, as
				// SetCellStyleByDataType creates it.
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
		/// Raised by cells whose style ComboList holds the ellipsis button, such as the Popup and
		/// PopEdit styles.
		/// </summary>
		private void _flex_CellButtonClick(object sender, RowColEventArgs e)
		{
			MessageBox.Show(String.Format("_flex_CellButtonClick {0} {1}", e.Row, e.Col));
		}
	}
}
