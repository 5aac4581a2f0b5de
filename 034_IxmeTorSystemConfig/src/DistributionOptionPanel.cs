/*
 * Lets the user switch two distribution options, one on a purchase tab and one on a sale tab, each
 * shown as a checkbox. The constructor builds the controls, LoadPanelContents copies the stored
 * option values into the checkboxes, and StorePanelContents writes the checkbox states back under
 * the same two keys.
 */
using System.Windows.Forms;
using Framework.Base.Gui;

namespace IxmeTor.SystemConfig
{
    public class DistributionOptionPanel : AbstractConfigPanel
    {
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPagePurchase;
        private System.Windows.Forms.CheckBox checkBoxPAutoEntry;
        private System.Windows.Forms.TabPage tabPageSale;
        private System.Windows.Forms.CheckBox checkBoxSAutoEntry;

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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPagePurchase = new System.Windows.Forms.TabPage();
            this.checkBoxPAutoEntry = new System.Windows.Forms.CheckBox();
            this.tabPageSale = new System.Windows.Forms.TabPage();
            this.checkBoxSAutoEntry = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPagePurchase.SuspendLayout();
            this.tabPageSale.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPagePurchase);
            this.tabControl1.Controls.Add(this.tabPageSale);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(480, 399);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPagePurchase
            // 
            this.tabPagePurchase.Controls.Add(this.checkBoxPAutoEntry);
            this.tabPagePurchase.Location = new System.Drawing.Point(4, 21);
            this.tabPagePurchase.Name = "tabPagePurchase";
            this.tabPagePurchase.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePurchase.Size = new System.Drawing.Size(472, 374);
            this.tabPagePurchase.TabIndex = 0;
            this.tabPagePurchase.Text = "分销采购";
            this.tabPagePurchase.UseVisualStyleBackColor = true;
            // 
            // checkBoxPAutoEntry
            // 
            this.checkBoxPAutoEntry.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxPAutoEntry.Location = new System.Drawing.Point(5, 20);
            this.checkBoxPAutoEntry.Name = "checkBoxPAutoEntry";
            this.checkBoxPAutoEntry.Size = new System.Drawing.Size(462, 30);
            this.checkBoxPAutoEntry.TabIndex = 0;
            this.checkBoxPAutoEntry.Text = "收到其他机构/代理开出的分销销售出库单时,自动入库到默认仓库,不需要生成分销采购入库单(结" +
                "束初始化后不允许修改)";
            this.checkBoxPAutoEntry.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxPAutoEntry.UseVisualStyleBackColor = true;
            // 
            // tabPageSale
            // 
            this.tabPageSale.Controls.Add(this.checkBoxSAutoEntry);
            this.tabPageSale.Location = new System.Drawing.Point(4, 21);
            this.tabPageSale.Name = "tabPageSale";
            this.tabPageSale.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSale.Size = new System.Drawing.Size(472, 374);
            this.tabPageSale.TabIndex = 1;
            this.tabPageSale.Text = "分销销售";
            this.tabPageSale.UseVisualStyleBackColor = true;
            // 
            // checkBoxSAutoEntry
            // 
            this.checkBoxSAutoEntry.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxSAutoEntry.Location = new System.Drawing.Point(5, 20);
            this.checkBoxSAutoEntry.Name = "checkBoxSAutoEntry";
            this.checkBoxSAutoEntry.Size = new System.Drawing.Size(462, 34);
            this.checkBoxSAutoEntry.TabIndex = 1;
            this.checkBoxSAutoEntry.Text = "收到其他机构/代理开出的分销采购退货单时,自动入库到默认仓库,不需要生成分销销售退货单(结" +
                "束初始化后不允许修改)";
            this.checkBoxSAutoEntry.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.checkBoxSAutoEntry.UseVisualStyleBackColor = true;
            // 
            // DistributionOptionPanel
            // 
            this.ImeMode = System.Windows.Forms.ImeMode.KatakanaHalf;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "DistributionOptionPanel";
            this.Size = new System.Drawing.Size(480, 399);
            this.tabControl1.ResumeLayout(false);
            this.tabPagePurchase.ResumeLayout(false);
            this.tabPageSale.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #region 专有函数
        private System.ComponentModel.IContainer components = null;
        public DistributionOptionPanel()
        {
            // Must run before LoadPanelContents, because the checkbox fields stay null until
            // InitializeComponent creates them.
            InitializeComponent();
            
        }
        #endregion


        #region 从选项表中获得配置信息

        public override void LoadPanelContents()
        {
            // Passes false as the fallback value for each key.
            checkBoxPAutoEntry.Checked = Get("Distribution.PAutoEntry", false);
            checkBoxSAutoEntry.Checked = Get("Distribution.SAutoEntry", false);
        }
        public override bool StorePanelContents()
        {
            Set("Distribution.PAutoEntry", checkBoxPAutoEntry.Checked);
            Set("Distribution.SAutoEntry", checkBoxSAutoEntry.Checked);
            
            // Returns true unconditionally; no checkbox combination is rejected.
            return true;
        }

        #endregion

    }
}
