namespace Framework.Rails.Gui
{
    partial class FlowChartNoEditCtl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlowChartNoEditCtl));
            this.vectShapesNoEdit = new vectShapes();
            this.SuspendLayout();
            // 
            // vectShapesNoEdit
            // 
            this.vectShapesNoEdit.A4 = false;
            this.vectShapesNoEdit.AllowDrop = true;
            this.vectShapesNoEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(241)))), ((int)(((byte)(254)))));
            this.vectShapesNoEdit.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
            this.vectShapesNoEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vectShapesNoEdit.dx = 0;
            this.vectShapesNoEdit.dy = 0;
            this.vectShapesNoEdit.FuncShape = ((Shapes)(resources.GetObject("vectShapesNoEdit.FuncShape")));
            this.vectShapesNoEdit.gridSize = 0;
            this.vectShapesNoEdit.ImageMode = VectShapMode.EditMode;
            this.vectShapesNoEdit.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
            this.vectShapesNoEdit.Location = new System.Drawing.Point(0, 0);
            this.vectShapesNoEdit.Name = "vectShapesNoEdit";
            this.vectShapesNoEdit.ShowDebug = false;
            this.vectShapesNoEdit.Size = new System.Drawing.Size(419, 288);
            this.vectShapesNoEdit.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            this.vectShapesNoEdit.TabIndex = 0;
            this.vectShapesNoEdit.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            this.vectShapesNoEdit.Zoom = 1F;
            // 
            // FlowChartNoEditCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vectShapesNoEdit);
            this.Name = "FlowChartNoEditCtl";
            this.Size = new System.Drawing.Size(419, 288);
            this.ResumeLayout(false);

        }

        #endregion

        private vectShapes vectShapesNoEdit;
    }
}
