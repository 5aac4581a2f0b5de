/*
 * A Journal view showing one Dundas chart of total sales per employee, filled when the view loads.
 * PrepareData sums bill totals for bills of type 'SOUT' and status 'CK', grouped by the user name
 * linked to the bill's rep. The Load handler binds that table to Series1, with names on X and
 * amounts on Y.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Dundas.Charting.WinControl;
using Framework.ActiveRecord;
using Framework.Kernel;
using Framework.Script;
using Framework.Base;
using Framework.Rails.Gui ;

namespace Framework.Rails.src.Gui.Views
{
	/// <summary>
	/// Description of DundasChartView.
	/// </summary>
	public class DundasChartView : Framework.Rails.Gui.Journal 
	{
		private Dundas.Charting.WinControl.Chart chart1;

		private System.ComponentModel.IContainer components = null;
		
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() 
		{
			Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
			Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
			Dundas.Charting.WinControl.Series series1 = new Dundas.Charting.WinControl.Series();
			this.chart1 = new Dundas.Charting.WinControl.Chart();
			((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
			this.SuspendLayout();
			// 
			// chart1
			// 
			this.chart1.AlwaysRecreateHotregions = true;
			chartArea1.Area3DStyle.Enable3D = true;
			chartArea1.Area3DStyle.Light = Dundas.Charting.WinControl.LightStyle.Realistic;
			chartArea1.Name = "Default";
			chartArea1.AxisX.Arrows = Dundas.Charting.WinControl.ArrowsType.Triangle;
			chartArea1.AxisX.LabelsAutoFit = false;
			chartArea1.AxisX.LabelStyle.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
			chartArea1.AxisX.LabelStyle.OffsetLabels = true;
			chartArea1.AxisX.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			chartArea1.AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.chart1.ChartAreas.Add(chartArea1);
			legend1.Name = "Default";
			this.chart1.Legends.Add(legend1);
			this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;   // below the model's title pane
			this.chart1.Location = new System.Drawing.Point(25, 361);
			this.chart1.Name = "chart1";
			this.chart1.Palette = Dundas.Charting.WinControl.ChartColorPalette.Pastel;
			series1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			series1.Name = "Series1";
			series1.PaletteCustomColors = new System.Drawing.Color[0];
			series1.ShadowOffset = 1;
			this.chart1.Series.Add(series1);
			this.chart1.Size = new System.Drawing.Size(812, 373);
			this.chart1.TabIndex = 0;
			this.chart1.Text = "chart1";
			// 
			// DundasChartView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chart1);
			this.Name = "DundasChartView";
			this.Size = new System.Drawing.Size(864, 758);
			this.Load += new System.EventHandler(this.ArrayBinding_Load);
			((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
			this.ResumeLayout(false);

		}
		
		public DundasChartView()
		{
			InitializeComponent();
		}
		
		private DataTable  PrepareData()
		{
			// Bills whose rep has no employee or no linked user name are filtered out by the null
			// check, so they appear in no group.
			string sSQL = "select " +
				"c.[name] as employee_name," +
				"sum(a.[total]) as salesAmount " +
				"from bill a left join employee b on(b.[id] = a.[rep_id]) " +
				"left join [user] c on(c.[id] = b.[user_id]) " +
				"where a.[type] = 'SOUT' and a.[status] = 'CK' and c.[name] is not null " +
				"group by c.[name]";
			
			ActiveRecordset rs = new ActiveRecordset("TopEmployeeSaleChart");

			return rs.FindBySql(sSQL).Tables[0];
		}
		
		
		private void ArrayBinding_Load(object sender, EventArgs e)
		{
			//Prepare data.
			DataTable dt = PrepareData();
			
			//Bind data to the Chart control.
			chart1.DataSource = dt;
						
			//Set series member to bind.
			chart1.Series["Series1"].ValueMemberX = "employee_name";
			// These member names must match the column aliases in PrepareData's SELECT, and
			// "Series1" must match the series name set in InitializeComponent.
			chart1.Series["Series1"].ValueMembersY = "salesAmount";
			
											
		}
		
		
	}
	
}
