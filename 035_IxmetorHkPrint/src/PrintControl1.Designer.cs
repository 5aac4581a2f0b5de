using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Ixmetor.Hk.Print;
using Ixmetor.Hk.Print.ToolBox;
using Ixmetor.Hk.Print.ShapeItem;
using Ixmetor.Hk.Print.Control;

namespace Ixmetor.Hk.Print
{
    public partial class PrintControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintControl));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.scrollPanel = new System.Windows.Forms.Panel();
            this.prnDesigner = new Ixmetor.Hk.Print.PrnFormatDesigner();
            this.v_ruler = new Ixmetor.Hk.Print.Control.Ruler();
            this.h_ruler = new Ixmetor.Hk.Print.Control.Ruler();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.itemList1 = new Ixmetor.Hk.Print.Control.ItemList();
            this.Maintoolstrip = new System.Windows.Forms.ToolStrip();
            this.toolButton_NewFile = new System.Windows.Forms.ToolStripButton();
            this.toolButton_OpenFile = new System.Windows.Forms.ToolStripButton();
            this.toolButton_SaveFile = new System.Windows.Forms.ToolStripButton();
            this.toolButton_SaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolButton_PrintView = new System.Windows.Forms.ToolStripButton();
            this.toolButton_Print = new System.Windows.Forms.ToolStripButton();
            this.toolStrip_Zoom = new System.Windows.Forms.ToolStripComboBox();
            this.toolButton_Config = new System.Windows.Forms.ToolStripButton();
            this.drawToolBox1 = new Ixmetor.Hk.Print.Control.DrawToolBox();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.scrollPanel.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.Maintoolstrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(782, 391);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(782, 441);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.Maintoolstrip);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.drawToolBox1);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.Gray;
            this.splitContainer1.Panel1.Controls.Add(this.scrollPanel);
            this.splitContainer1.Panel1.Controls.Add(this.v_ruler);
            this.splitContainer1.Panel1.Controls.Add(this.h_ruler);
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(782, 391);
            this.splitContainer1.SplitterDistance = 564;
            this.splitContainer1.TabIndex = 0;
            // 
            // scrollPanel
            // 
            this.scrollPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.scrollPanel.Controls.Add(this.prnDesigner);
            this.scrollPanel.Location = new System.Drawing.Point(71, 76);
            this.scrollPanel.Name = "scrollPanel";
            this.scrollPanel.Size = new System.Drawing.Size(511, 304);
            this.scrollPanel.TabIndex = 2;
            this.scrollPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollPanel_Scroll);
            this.scrollPanel.Resize += new System.EventHandler(this.scrollPanel_Resize);
            // 
            // prnDesigner
            // 
            this.prnDesigner.BackColor = System.Drawing.Color.White;
            this.prnDesigner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.prnDesigner.CanSelectItem = true;
            this.prnDesigner.IsDrawMousePosition = false;
            this.prnDesigner.IsDrawSelectRectangle = false;
            this.prnDesigner.LandScape = false;
            this.prnDesigner.Location = new System.Drawing.Point(5, 3);
            this.prnDesigner.Name = "prnDesigner";
            this.prnDesigner.PageSize = new System.Drawing.SizeF(124.3542F, 62.70625F);
            this.prnDesigner.ShowGrid = true;
            this.prnDesigner.Size = new System.Drawing.Size(470, 237);
            this.prnDesigner.TabIndex = 0;
            this.prnDesigner.Zoom = ((System.Drawing.PointF)(resources.GetObject("prnDesigner.Zoom")));
            this.prnDesigner.OnItemChange += new Ixmetor.Hk.Print.ItemChange(this.prnDesigner_OnItemChange);
            this.prnDesigner.OnShowProperityInfo += new Ixmetor.Hk.Print.ShowProperityInfo(this.prnDesigner_OnShowProperityInfo);
            this.prnDesigner.Leave += new System.EventHandler(this.prnDesigner_Leave);
            this.prnDesigner.OnActiveToolChange += new Ixmetor.Hk.Print.ActiveToolChange(this.prnDesigner_OnActiveToolChange);
            this.prnDesigner.Enter += new System.EventHandler(this.prnDesigner_Enter);
            // 
            // v_ruler
            // 
            this.v_ruler.BackColor = System.Drawing.Color.White;
            this.v_ruler.ForeColor = System.Drawing.Color.Black;
            this.v_ruler.Location = new System.Drawing.Point(3, 64);
            this.v_ruler.Name = "v_ruler";
            this.v_ruler.RulerOrientation = Ixmetor.Hk.Print.Orientation.Vertical;
            this.v_ruler.Size = new System.Drawing.Size(38, 265);
            this.v_ruler.StartValue = 0;
            this.v_ruler.TabIndex = 0;
            this.v_ruler.Text = "ruler1";
            this.v_ruler.Zoom = 1F;
            // 
            // h_ruler
            // 
            this.h_ruler.BackColor = System.Drawing.Color.White;
            this.h_ruler.ForeColor = System.Drawing.Color.Black;
            this.h_ruler.Location = new System.Drawing.Point(71, 10);
            this.h_ruler.Name = "h_ruler";
            this.h_ruler.RulerOrientation = Ixmetor.Hk.Print.Orientation.Horizontal;
            this.h_ruler.Size = new System.Drawing.Size(489, 43);
            this.h_ruler.StartValue = 0;
            this.h_ruler.TabIndex = 1;
            this.h_ruler.Text = "ruler2";
            this.h_ruler.Zoom = 1F;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(62, 55);
            this.panel2.TabIndex = 3;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.propertyGrid1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panel1);
            this.splitContainer2.Size = new System.Drawing.Size(214, 391);
            this.splitContainer2.SplitterDistance = 298;
            this.splitContainer2.TabIndex = 0;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(214, 298);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.itemList1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(214, 89);
            this.panel1.TabIndex = 0;
            // 
            // itemList1
            // 
            this.itemList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemList1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.itemList1.FormattingEnabled = true;
            this.itemList1.ItemHeight = 20;
            this.itemList1.Location = new System.Drawing.Point(0, 0);
            this.itemList1.Name = "itemList1";
            this.itemList1.Size = new System.Drawing.Size(214, 84);
            this.itemList1.TabIndex = 0;
            this.itemList1.SelectedIndexChanged += new System.EventHandler(this.itemList1_SelectedIndexChanged);
            this.itemList1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.itemList1_KeyDown);
            // 
            // Maintoolstrip
            // 
            this.Maintoolstrip.Dock = System.Windows.Forms.DockStyle.None;
            this.Maintoolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolButton_NewFile,
            this.toolButton_OpenFile,
            this.toolButton_SaveFile,
            this.toolButton_SaveAs,
            this.toolButton_PrintView,
            this.toolButton_Print,
            this.toolStrip_Zoom,
            this.toolButton_Config});
            this.Maintoolstrip.Location = new System.Drawing.Point(3, 0);
            this.Maintoolstrip.Name = "Maintoolstrip";
            this.Maintoolstrip.Size = new System.Drawing.Size(294, 25);
            this.Maintoolstrip.TabIndex = 0;
            // 
            // toolButton_NewFile
            // 
            this.toolButton_NewFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolButton_NewFile.Image = global::Ixmetor.BarcodeLabelDesigner.Properties.Resources.新建;
            this.toolButton_NewFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolButton_NewFile.Name = "toolButton_NewFile";
            this.toolButton_NewFile.Size = new System.Drawing.Size(23, 22);
            this.toolButton_NewFile.Text = "新建模板";
            this.toolButton_NewFile.Click += new System.EventHandler(this.toolButton_NewFile_Click);
            // 
            // toolButton_OpenFile
            // 
            this.toolButton_OpenFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolButton_OpenFile.Image = global::Ixmetor.BarcodeLabelDesigner.Properties.Resources.打开;
            this.toolButton_OpenFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolButton_OpenFile.Name = "toolButton_OpenFile";
            this.toolButton_OpenFile.Size = new System.Drawing.Size(23, 22);
            this.toolButton_OpenFile.Text = "打开模板";
            this.toolButton_OpenFile.Click += new System.EventHandler(this.toolButton_OpenFile_Click);
            // 
            // toolButton_SaveFile
            // 
            this.toolButton_SaveFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolButton_SaveFile.Image = global::Ixmetor.BarcodeLabelDesigner.Properties.Resources.保存;
            this.toolButton_SaveFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolButton_SaveFile.Name = "toolButton_SaveFile";
            this.toolButton_SaveFile.Size = new System.Drawing.Size(23, 22);
            this.toolButton_SaveFile.Text = "保存模板";
            this.toolButton_SaveFile.Click += new System.EventHandler(this.toolButton_SaveFile_Click);
            // 
            // toolButton_SaveAs
            // 
            this.toolButton_SaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolButton_SaveAs.Image = global::Ixmetor.BarcodeLabelDesigner.Properties.Resources.save_as;
            this.toolButton_SaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolButton_SaveAs.Name = "toolButton_SaveAs";
            this.toolButton_SaveAs.Size = new System.Drawing.Size(23, 22);
            this.toolButton_SaveAs.Text = "另存为";
            this.toolButton_SaveAs.Click += new System.EventHandler(this.toolButton_SaveAs_Click);
            // 
            // toolButton_PrintView
            // 
            this.toolButton_PrintView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolButton_PrintView.Image = global::Ixmetor.BarcodeLabelDesigner.Properties.Resources.print_preview;
            this.toolButton_PrintView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolButton_PrintView.Name = "toolButton_PrintView";
            this.toolButton_PrintView.Size = new System.Drawing.Size(23, 22);
            this.toolButton_PrintView.Text = "打印预览";
            this.toolButton_PrintView.Click += new System.EventHandler(this.toolButton_PrintView_Click);
            // 
            // toolButton_Print
            // 
            this.toolButton_Print.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolButton_Print.Image = global::Ixmetor.BarcodeLabelDesigner.Properties.Resources.print16;
            this.toolButton_Print.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolButton_Print.Name = "toolButton_Print";
            this.toolButton_Print.Size = new System.Drawing.Size(23, 22);
            this.toolButton_Print.Text = "打印";
            this.toolButton_Print.Click += new System.EventHandler(this.toolButton_Print_Click);
            // 
            // toolStrip_Zoom
            // 
            this.toolStrip_Zoom.Items.AddRange(new object[] {
            "50",
            "100",
            "150",
            "200",
            "400"});
            this.toolStrip_Zoom.Name = "toolStrip_Zoom";
            this.toolStrip_Zoom.Size = new System.Drawing.Size(121, 25);
            this.toolStrip_Zoom.Text = "100";
            this.toolStrip_Zoom.ToolTipText = "缩放率";
            this.toolStrip_Zoom.TextChanged += new System.EventHandler(this.toolStrip_Zoom_TextChanged);
            // 
            // toolButton_Config
            // 
            this.toolButton_Config.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolButton_Config.Image = global::Ixmetor.BarcodeLabelDesigner.Properties.Resources.TOOLSMALL;
            this.toolButton_Config.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolButton_Config.Name = "toolButton_Config";
            this.toolButton_Config.Size = new System.Drawing.Size(23, 22);
            this.toolButton_Config.Text = "设置";
            this.toolButton_Config.Click += new System.EventHandler(this.toolButton_Config_Click);
            // 
            // drawToolBox1
            // 
            this.drawToolBox1.Dock = System.Windows.Forms.DockStyle.None;
            this.drawToolBox1.Location = new System.Drawing.Point(3, 25);
            this.drawToolBox1.Name = "drawToolBox1";
            this.drawToolBox1.Size = new System.Drawing.Size(109, 25);
            this.drawToolBox1.TabIndex = 1;
            this.drawToolBox1.ToolChanged += new System.EventHandler(this.drawToolBox1_ToolChanged);
            // 
            // PrintControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "PrintControl";
            this.Size = new System.Drawing.Size(782, 441);
            this.Load += new System.EventHandler(this.PrintControl_Load);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.scrollPanel.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.Maintoolstrip.ResumeLayout(false);
            this.Maintoolstrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private ToolStripContainer toolStripContainer1;
        private ToolStrip Maintoolstrip;
        private ToolStripButton toolButton_OpenFile;
        private ToolStripButton toolButton_SaveFile;
        private ToolStripButton toolButton_NewFile;
        private SplitContainer splitContainer1;
        private Ruler h_ruler;
        private Ruler v_ruler;
        private Panel scrollPanel;
        private DrawToolBox drawToolBox1;
        private SplitContainer splitContainer2;
        private PropertyGrid propertyGrid1;
        private Panel panel1;
        private PrnFormatDesigner prnDesigner;
        private ToolStripButton toolButton_Config;
        private ItemList itemList1;
        private ToolStripButton toolButton_SaveAs;
        private ToolStripButton toolButton_PrintView;
        private ToolStripButton toolButton_Print;
        private Panel panel2;
        private ToolStripComboBox toolStrip_Zoom;

    }
}
