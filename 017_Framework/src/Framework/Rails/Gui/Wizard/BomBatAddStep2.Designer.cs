namespace Framework.Rails.Gui.Wizard {
	partial class BomBatAddStep2 {
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private C1.Win.C1FlexGrid.C1FlexGrid c1FlexGridMain;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BomBatAddStep2));
			this.c1FlexGridMain = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridMain)).BeginInit();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(524, 72);
            this.Description.Text = "将不同物料的具有相同物料代码的下级物料进行批量替换。";
            // 
            // c1FlexGridMain
            // 
            this.c1FlexGridMain.ColumnInfo = "5,1,0,0,0,90,Columns:0{Width:42;}\t1{Width:49;}\t2{Width:103;Visible:False;}\t3{Width:" +
    "131;}\t4{Width:214;}\t";
            this.c1FlexGridMain.Location = new System.Drawing.Point(15, 27);
            this.c1FlexGridMain.Name = "c1FlexGridMain";
            this.c1FlexGridMain.Rows.DefaultSize = 18;
            this.c1FlexGridMain.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.c1FlexGridMain.Size = new System.Drawing.Size(511, 272);
            this.c1FlexGridMain.StyleInfo = resources.GetString("c1FlexGridMain.StyleInfo");
            this.c1FlexGridMain.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(143, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "符合条件的父项物料如下:";
            // 
            // BomBatAddStep2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.c1FlexGridMain);
            this.Name = "BomBatAddStep2";
            this.NextStep = "BomBatAddStep3";
            this.PreviousStep = "BomBatAddStep1";
            this.Size = new System.Drawing.Size(540, 310);
            this.StepDescription = "注意：父项物料的类型不能是：特征类，规划类，组装件物料。";
            this.StepTitle = "BOM批量增加子项物料";
            this.ShowStep += new TSWizards.ShowStepEventHandler(this.BomBatAddStep2_ShowStep);
            this.Controls.SetChildIndex(this.Description, 0);
            this.Controls.SetChildIndex(this.c1FlexGridMain, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGridMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
    }
}
