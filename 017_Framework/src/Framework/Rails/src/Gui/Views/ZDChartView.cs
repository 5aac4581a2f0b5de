using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Framework.Rails.Gui;
using ZedGraph;
using Framework.ActiveRecord;

namespace Framework.Rails.src.Gui.Views
{
	/// <summary>
	/// Draws a pie chart of each salesperson's completed sales when the view loads.
	/// </summary>
	public class ZDChartView: Journal
	{
		private ZedGraph.ZedGraphControl zedGraphControl1;
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ZDChartView()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}
		
		#region 

        private void CreateGraph_GradientByZBars(ZedGraphControl z1)
        {
            GraphPane myPane = z1.GraphPane;
			DataTable dt = PrepareData();
            // Set the titles and axis labels
            myPane.Title.Text = "Demonstration of Multi-Colored Bars with" +
                               " a Single BarItem";
            myPane.XAxis.Title.Text = "Bar Number";
            myPane.YAxis.Title.Text = "Value";

            PointPairList list = new PointPairList();

            double x = 1;
            foreach(object o in dt.Rows)
            {
				DataRow dr = (DataRow)o;
				double y = double.Parse(dr["salesAmount"].ToString());
                list.Add(x, y);
                x++;
            }

            BarItem curve;
            curve = myPane.AddBar("Multi-Colored Bars", list, Color.Blue);

            // Create 5 colors in an array
            Color[] colorArr = { Color.Red, Color.Yellow, Color.Green,
							   Color.Blue, Color.Purple};

            // Set the colors.  Note, once the Fill.Color is specifically
            // set, then Fill.Color can't be used
            curve.Bar.Fill = new Fill(colorArr);

            // Use a gradient type fill.
            // Set Fill.Range min/max to 0 and 4 to map the first and fifth colors
            curve.Bar.Fill.Type = FillType.GradientByZ;
            curve.Bar.Fill.RangeMin = 0;
            curve.Bar.Fill.RangeMax = 4;

            // Fix up the axis ranges
            myPane.XAxis.MajorTic.IsBetweenLabels = true;
			//declare new array and set text labels from these
			int dataRowCount = dt.Rows.Count;
			string[] textLabels = new string[dataRowCount];
			int index = 0;
			foreach(object o in dt.Rows)
			{
				DataRow dr = (DataRow)o;
				textLabels[index] = dr["employee_name"].ToString();
				index++;
			}
			myPane.XAxis.Scale.TextLabels = 
				textLabels;

            myPane.XAxis.Type = AxisType.Text;

			// Fill the axis background with a gradient
			myPane.Chart.Fill = new Fill(
				Color.White, Color.FromArgb(220, 220, 255), 45.0f);

			// Fill the pane background with a color gradient
			myPane.Fill = new Fill(
				Color.White, Color.FromArgb(255, 255, 225), 45.0F);
            
            // Tell ZedGraph to refigure the
            // axes since the data have changed
            z1.AxisChange();
          }
		
		/// <summary>
		/// Adds one slice per row from PrepareData and a caption with the sum of all slices.
		/// </summary>
		public void CreateChart(ZedGraphControl zgc)
		{
			GraphPane myPane = zgc.GraphPane;
			
			// 设置图表的有关信息 
			myPane.Title.Text = "职员销售统计分析图表\n($M)";
			myPane.Title.FontSpec.IsItalic=true;//表头用斜体 
			myPane.Title.FontSpec.Size=24;
			myPane.Title.FontSpec.Family="IxmeTor";
			myPane.Fill = new Fill(Color.White, Color.Goldenrod,45.0F);
			myPane.Chart.Fill.Type=FillType.None;
			// 设置图例的位置及字体				
			myPane.Legend.Position=LegendPos.Float;
			// The legend is placed at 95% across and 15% down the pane and anchored at its
			// top-right corner, so it stays in the upper right when the control resizes.
			myPane.Legend.Location=new Location(0.95F,0.15F,
				CoordType.PaneFraction,AlignH.Right,AlignV.Top);
			myPane.Legend.FontSpec.Size=10;
			myPane.Legend.IsHStack = false;

			
            // 获得数据表，并检查数据量，
			DataTable dt = PrepareData();

			int pointNumber = dt.Rows.Count; 
				
			// i 用来统计绘制几个扇形
			// myColor 用来为每块扇形准备不同的颜色
			// pie 用来记录每块扇形及相关信息
			
			int i = 0; 
			int myColor = 0;  
			// One entry per row. With no rows, no slices are added and the total is 0.
			PieItem[] pie = new PieItem[pointNumber];
				
			//以下要做的是给全部的几何图形准备个性化的设置，
			//因为我们知道要绘制的图形共有 pointNumber 个，
			//所以下面通过创建一个与 pointNumber 总数相同的数组，
			//设置 Color 的顏色和字体的绘图类信息，绘制出不同颜色
			//的几何图
			
			//对数组颜色设置，有自定义的（可以知道准确的（ARGB中有透明度的设置）），也有调用系统定义好的颜色
						
			Color[] sliceColor = new Color[8]; 
			sliceColor[0] = Color.Navy;
			sliceColor[1] = Color.Purple;
			sliceColor[2] = Color.LimeGreen;
			sliceColor[3] = Color.SandyBrown;
			sliceColor[4] = Color.Red;
			sliceColor[5] = Color.Blue;
			sliceColor[6] = Color.Green;
			sliceColor[7] = Color.Yellow;
		
			//通过遍历数据集调用函数AddPieSlice来增加几何图形数据，
			//然后通过AddPieSlice返回值值来个性化的取得每一个几何
			//图形（这里每一个几何图都是从pie[]数组中取出的）

			foreach(DataRow dr in dt.Rows)
			{
				//get number of sales
				double salesAmount = double.Parse(dr["salesAmount"].ToString());
				//get empl name
				string emplName = dr["employee_name"].ToString();
				
				pie[i] = myPane.AddPieSlice(salesAmount,
					sliceColor[myColor],
					Color.White,
					45f,
					0,
					emplName);
					i++;
					myColor++;
					// Colours cycle through the eight entries, so the ninth salesperson gets Navy
					// again.
					if(myColor > 7) myColor = 0;
			}

			// pie[1] exists only when there are at least two rows.
			if (pie.Length > 1)
				pie[1].LabelDetail.FontSpec.FontColor = Color.Red;

			//为图表起个名字（个性化好点 ：））  
			CurveList curveList = myPane.CurveList; 
			// The total comes from the pane's whole curve list, so it counts every pie item on the
			// pane, not only those added in this call.
			double total = 0 ; 
			//然后在利用循环把扇形的各种属性增加到curveList集合来实现
			//功能了还算强大的个性化图表绘制功能
			for (int x=0; x<curveList.Count ; x++)
				total += ((PieItem)curveList[x]).Value; 
			
			// The caption's bottom centre sits at 18% across and 40% down the pane.
			TextObj text = new TextObj("职员销售图表\n$" + total.ToString() + "M",
				0.18F, 0.40F, CoordType.PaneFraction);

			text.Location.AlignH = AlignH.Center;
			text.Location.AlignV = AlignV.Bottom;

			text.FontSpec.Border.IsVisible = false;
			// Set the Text Background to a specific color
			text.FontSpec.Fill = new Fill(Color.White, Color.FromArgb(255, 100, 100), 45F);
			text.FontSpec.StringAlignment = StringAlignment.Center;
			text.FontSpec.Size = 14;

			myPane.GraphObjList.Add(text); 
			
			// A copy of the caption with a black fill, shifted 0.008 right and 0.010 down in pane
			// fractions.
			TextObj myText = new TextObj(text);  
			myText.FontSpec.Fill = new Fill(System.Drawing.Color.Black);
			myText.Location.X += 0.008F ;
			myText.Location.Y += 0.010F ; 
			myText.FontSpec.Size = 14;
			myPane.GraphObjList.Add(myText); 
			
			// Recomputes the pane layout after the slices are added, so the chart reflects the new
			// data.
			zgc.AxisChange();
		}
		#endregion 

		
		/// <summary>
		/// Returns one row per user name, summing totals of bills with type SOUT and status CK.
		/// Bills whose rep has no linked user name are dropped, and employees sharing a user name
		/// are merged into one slice.
		/// </summary>
		private DataTable PrepareData()
		{
			string sql = "select c.[name] as employee_name,sum(a.[total]) as salesAmount " +
				"from bill a left join employee b on(b.[id] = a.[rep_id]) left join [user] c on(c.[id] = b.[user_id]) " +
				"where a.[type] = 'SOUT' and a.[status] = 'CK' and c.[name] is not null group by c.[name]";
			ActiveRecordset ars = new ActiveRecordset("TopEmployeeSaleChart");
			return ars.FindBySql(sql).Tables[0];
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
			this.components = new System.ComponentModel.Container();
			this.zedGraphControl1 = new ZedGraph.ZedGraphControl();
			this.SuspendLayout();
			// 
			// zedGraphControl1
			// 
			this.zedGraphControl1.Dock = System.Windows.Forms.DockStyle.Fill;   // below the model's title pane
			this.zedGraphControl1.Location = new System.Drawing.Point(17, 412);
			this.zedGraphControl1.Name = "zedGraphControl1";
			this.zedGraphControl1.ScrollGrace = 0;
			this.zedGraphControl1.ScrollMaxX = 0;
			this.zedGraphControl1.ScrollMaxY = 0;
			this.zedGraphControl1.ScrollMaxY2 = 0;
			this.zedGraphControl1.ScrollMinX = 0;
			this.zedGraphControl1.ScrollMinY = 0;
			this.zedGraphControl1.ScrollMinY2 = 0;
			this.zedGraphControl1.Size = new System.Drawing.Size(850, 450);
			this.zedGraphControl1.TabIndex = 0;
			// 
			// ZDChartView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.zedGraphControl1);
			this.Name = "ZDChartView";
			this.Size = new System.Drawing.Size(880, 796);
			this.Load += new System.EventHandler(this.ZDChartView_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void ZDChartView_Load(object sender, System.EventArgs e)
		{
			CreateChart(this.zedGraphControl1);
		}
	}
}
