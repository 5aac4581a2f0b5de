namespace Ixmetor.TrackingMap
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Ixmetor.DrawShapeLib.ShapeItem;
    using Ixmetor.DrawShapeLib;

    public partial class BatchNoSketchMap
    {
        private System.ComponentModel.IContainer components = null;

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
        ///  使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchNoSketchMap));
            this.pnl = new System.Windows.Forms.Panel();
            this.map = new PrnFormatDesigner();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnl
            // 
            this.pnl.AutoScroll = true;
            this.pnl.AutoSize = true;
            this.pnl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnl.Controls.Add(this.map);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl.Location = new System.Drawing.Point(0, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(491, 246);
            this.pnl.TabIndex = 0;
            // 
            // map
            // 
            this.map.AllowEditable = false;
            this.map.BackColor = System.Drawing.Color.White;
            this.map.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.map.CanSelectItem = true;
            this.map.IsDrawMousePosition = false;
            this.map.IsDrawSelectRectangle = false;
            this.map.LandScape = false;
            this.map.Location = new System.Drawing.Point(0, 0);
            this.map.Name = "map";
            this.map.PageSize = new System.Drawing.SizeF(125.6771F, 63.23541F);
            this.map.ShowGrid = false;
            this.map.Size = new System.Drawing.Size(475, 239);
            this.map.TabIndex = 0;
            this.map.Zoom = ((System.Drawing.PointF)(resources.GetObject("map.Zoom")));
            // 
            // BatchNoSketchMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnl);
            this.Name = "BatchNoSketchMap";
            this.Size = new System.Drawing.Size(491, 246);
            this.pnl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel pnl;
        public PrnFormatDesigner map;

    }
}
