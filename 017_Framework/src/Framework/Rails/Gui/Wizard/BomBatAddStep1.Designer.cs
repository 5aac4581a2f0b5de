namespace Framework.Rails.Gui.Wizard
{
    partial class BomBatAddStep1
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gpBoxParentItem = new System.Windows.Forms.GroupBox();
            this.btnLastItem = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnFirstItem = new System.Windows.Forms.Button();
            this.btnOneItem = new System.Windows.Forms.Button();
            this.txtLastItem = new System.Windows.Forms.TextBox();
            this.txtFirstItem = new System.Windows.Forms.TextBox();
            this.txtOneItem = new System.Windows.Forms.TextBox();
            this.rdBtnAllItem = new System.Windows.Forms.RadioButton();
            this.rdBtnRangeItem = new System.Windows.Forms.RadioButton();
            this.rdBtnOneItem = new System.Windows.Forms.RadioButton();
            this.gpBoxSubItem = new System.Windows.Forms.GroupBox();
            this.txtUnit = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.spQty = new Framework.Rails.Gui.Controls.XSpinEdit(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.btnNewAddItem = new System.Windows.Forms.Button();
            this.txtNewAddItem = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gpBoxBillStatus = new System.Windows.Forms.GroupBox();
            this.cmbCheckStatus = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cmbUseStatus = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.gpBoxParentItem.SuspendLayout();
            this.gpBoxSubItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spQty.Properties)).BeginInit();
            this.gpBoxBillStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(524, 72);
            this.Description.Text = "将不同物料批量新增相同物料代码的下级物料";
            // 
            // gpBoxParentItem
            // 
            this.gpBoxParentItem.Controls.Add(this.btnLastItem);
            this.gpBoxParentItem.Controls.Add(this.label1);
            this.gpBoxParentItem.Controls.Add(this.btnFirstItem);
            this.gpBoxParentItem.Controls.Add(this.btnOneItem);
            this.gpBoxParentItem.Controls.Add(this.txtLastItem);
            this.gpBoxParentItem.Controls.Add(this.txtFirstItem);
            this.gpBoxParentItem.Controls.Add(this.txtOneItem);
            this.gpBoxParentItem.Controls.Add(this.rdBtnAllItem);
            this.gpBoxParentItem.Controls.Add(this.rdBtnRangeItem);
            this.gpBoxParentItem.Controls.Add(this.rdBtnOneItem);
            this.gpBoxParentItem.Location = new System.Drawing.Point(14, 11);
            this.gpBoxParentItem.Name = "gpBoxParentItem";
            this.gpBoxParentItem.Size = new System.Drawing.Size(511, 100);
            this.gpBoxParentItem.TabIndex = 1;
            this.gpBoxParentItem.TabStop = false;
            this.gpBoxParentItem.Text = "父项物料";
            // 
            // btnLastItem
            // 
            this.btnLastItem.Enabled = false;
            this.btnLastItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnLastItem.Location = new System.Drawing.Point(474, 49);
            this.btnLastItem.Name = "btnLastItem";
            this.btnLastItem.Size = new System.Drawing.Size(24, 24);
            this.btnLastItem.TabIndex = 9;
            this.btnLastItem.UseVisualStyleBackColor = true;
            this.btnLastItem.Click += new System.EventHandler(this.btnLastItem_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(288, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "到:";
            // 
            // btnFirstItem
            // 
            this.btnFirstItem.Enabled = false;
            this.btnFirstItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnFirstItem.Location = new System.Drawing.Point(251, 49);
            this.btnFirstItem.Name = "btnFirstItem";
            this.btnFirstItem.Size = new System.Drawing.Size(24, 24);
            this.btnFirstItem.TabIndex = 7;
            this.btnFirstItem.UseVisualStyleBackColor = true;
            this.btnFirstItem.Click += new System.EventHandler(this.btnFirstItem_Click);
            // 
            // btnOneItem
            // 
            this.btnOneItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnOneItem.Location = new System.Drawing.Point(251, 23);
            this.btnOneItem.Name = "btnOneItem";
            this.btnOneItem.Size = new System.Drawing.Size(24, 24);
            this.btnOneItem.TabIndex = 6;
            this.btnOneItem.UseVisualStyleBackColor = true;
            this.btnOneItem.Click += new System.EventHandler(this.btnOneItem_Click);
            // 
            // txtLastItem
            // 
            this.txtLastItem.Enabled = false;
            this.txtLastItem.Location = new System.Drawing.Point(320, 50);
            this.txtLastItem.Name = "txtLastItem";
            this.txtLastItem.Size = new System.Drawing.Size(153, 21);
            this.txtLastItem.TabIndex = 5;
            this.txtLastItem.Leave += new System.EventHandler(this.txtLastItem_Leave);
            this.txtLastItem.Enter += new System.EventHandler(this.txtLastItem_Enter);
            // 
            // txtFirstItem
            // 
            this.txtFirstItem.Enabled = false;
            this.txtFirstItem.Location = new System.Drawing.Point(97, 51);
            this.txtFirstItem.Name = "txtFirstItem";
            this.txtFirstItem.Size = new System.Drawing.Size(153, 21);
            this.txtFirstItem.TabIndex = 4;
            this.txtFirstItem.Leave += new System.EventHandler(this.txtFirstItem_Leave);
            this.txtFirstItem.Enter += new System.EventHandler(this.txtFirstItem_Enter);
            // 
            // txtOneItem
            // 
            this.txtOneItem.Location = new System.Drawing.Point(97, 24);
            this.txtOneItem.Name = "txtOneItem";
            this.txtOneItem.Size = new System.Drawing.Size(153, 21);
            this.txtOneItem.TabIndex = 3;
            this.txtOneItem.Leave += new System.EventHandler(this.txtOneItem_Leave);
            this.txtOneItem.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOneItem_KeyPress);
            this.txtOneItem.Enter += new System.EventHandler(this.txtOneItem_Enter);
            // 
            // rdBtnAllItem
            // 
            this.rdBtnAllItem.AutoSize = true;
            this.rdBtnAllItem.Location = new System.Drawing.Point(20, 75);
            this.rdBtnAllItem.Name = "rdBtnAllItem";
            this.rdBtnAllItem.Size = new System.Drawing.Size(71, 16);
            this.rdBtnAllItem.TabIndex = 2;
            this.rdBtnAllItem.Text = "所有物料";
            this.rdBtnAllItem.UseVisualStyleBackColor = true;
            // 
            // rdBtnRangeItem
            // 
            this.rdBtnRangeItem.AutoSize = true;
            this.rdBtnRangeItem.Location = new System.Drawing.Point(20, 51);
            this.rdBtnRangeItem.Name = "rdBtnRangeItem";
            this.rdBtnRangeItem.Size = new System.Drawing.Size(77, 16);
            this.rdBtnRangeItem.TabIndex = 1;
            this.rdBtnRangeItem.Text = "物料范围:";
            this.rdBtnRangeItem.UseVisualStyleBackColor = true;
            this.rdBtnRangeItem.CheckedChanged += new System.EventHandler(this.rdBtnRangeItem_CheckedChanged);
            // 
            // rdBtnOneItem
            // 
            this.rdBtnOneItem.AutoSize = true;
            this.rdBtnOneItem.Checked = true;
            this.rdBtnOneItem.Location = new System.Drawing.Point(20, 24);
            this.rdBtnOneItem.Name = "rdBtnOneItem";
            this.rdBtnOneItem.Size = new System.Drawing.Size(77, 16);
            this.rdBtnOneItem.TabIndex = 0;
            this.rdBtnOneItem.TabStop = true;
            this.rdBtnOneItem.Text = "单个物料:";
            this.rdBtnOneItem.UseVisualStyleBackColor = true;
            this.rdBtnOneItem.CheckedChanged += new System.EventHandler(this.rdBtnOneItem_CheckedChanged);
            // 
            // gpBoxSubItem
            // 
            this.gpBoxSubItem.Controls.Add(this.txtUnit);
            this.gpBoxSubItem.Controls.Add(this.label4);
            this.gpBoxSubItem.Controls.Add(this.spQty);
            this.gpBoxSubItem.Controls.Add(this.label3);
            this.gpBoxSubItem.Controls.Add(this.btnNewAddItem);
            this.gpBoxSubItem.Controls.Add(this.txtNewAddItem);
            this.gpBoxSubItem.Controls.Add(this.label2);
            this.gpBoxSubItem.Location = new System.Drawing.Point(14, 121);
            this.gpBoxSubItem.Name = "gpBoxSubItem";
            this.gpBoxSubItem.Size = new System.Drawing.Size(510, 62);
            this.gpBoxSubItem.TabIndex = 2;
            this.gpBoxSubItem.TabStop = false;
            this.gpBoxSubItem.Text = "子项物料";
            // 
            // txtUnit
            // 
            this.txtUnit.BackColor = System.Drawing.Color.Ivory;
            this.txtUnit.Enabled = false;
            this.txtUnit.Location = new System.Drawing.Point(453, 24);
            this.txtUnit.Name = "txtUnit";
            this.txtUnit.Size = new System.Drawing.Size(51, 21);
            this.txtUnit.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(412, 27);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 10;
            this.label4.Text = "单位:";
            // 
            // spQty
            // 
            this.spQty.AutoSelectAll = false;
            this.spQty.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spQty.Enabled = false;
            this.spQty.Location = new System.Drawing.Point(325, 24);
            this.spQty.Name = "spQty";
            this.spQty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spQty.Properties.EditFormat.FormatString = "n4";
            this.spQty.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spQty.Properties.Mask.EditMask = "n4";
            this.spQty.Size = new System.Drawing.Size(80, 21);
            this.spQty.TabIndex = 9;
            this.spQty.EditValueChanged += new System.EventHandler(this.spQty_EditValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(288, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "用量:";
            // 
            // btnNewAddItem
            // 
            this.btnNewAddItem.Image = global::Framework.Rails.Properties.Resources.Search_16x16;
            this.btnNewAddItem.Location = new System.Drawing.Point(251, 19);
            this.btnNewAddItem.Name = "btnNewAddItem";
            this.btnNewAddItem.Size = new System.Drawing.Size(24, 24);
            this.btnNewAddItem.TabIndex = 7;
            this.btnNewAddItem.UseVisualStyleBackColor = true;
            this.btnNewAddItem.Click += new System.EventHandler(this.btnNewAddItem_Click);
            // 
            // txtNewAddItem
            // 
            this.txtNewAddItem.Location = new System.Drawing.Point(97, 20);
            this.txtNewAddItem.Name = "txtNewAddItem";
            this.txtNewAddItem.Size = new System.Drawing.Size(153, 21);
            this.txtNewAddItem.TabIndex = 1;
            this.txtNewAddItem.Leave += new System.EventHandler(this.txtNewAddItem_Leave);
            this.txtNewAddItem.Enter += new System.EventHandler(this.txtNewAddItem_Enter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "新增物料:";
            // 
            // gpBoxBillStatus
            // 
            this.gpBoxBillStatus.Controls.Add(this.cmbCheckStatus);
            this.gpBoxBillStatus.Controls.Add(this.label9);
            this.gpBoxBillStatus.Controls.Add(this.cmbUseStatus);
            this.gpBoxBillStatus.Controls.Add(this.label8);
            this.gpBoxBillStatus.Location = new System.Drawing.Point(14, 194);
            this.gpBoxBillStatus.Name = "gpBoxBillStatus";
            this.gpBoxBillStatus.Size = new System.Drawing.Size(509, 68);
            this.gpBoxBillStatus.TabIndex = 3;
            this.gpBoxBillStatus.TabStop = false;
            this.gpBoxBillStatus.Text = "新增选项";
            // 
            // cmbCheckStatus
            // 
            this.cmbCheckStatus.FormattingEnabled = true;
            this.cmbCheckStatus.Items.AddRange(new object[] {
            "全部",
            "审核",
            "未审核"});
            this.cmbCheckStatus.Location = new System.Drawing.Point(325, 24);
            this.cmbCheckStatus.Name = "cmbCheckStatus";
            this.cmbCheckStatus.Size = new System.Drawing.Size(153, 20);
            this.cmbCheckStatus.TabIndex = 3;
            this.cmbCheckStatus.Text = "全部";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(263, 27);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 12);
            this.label9.TabIndex = 2;
            this.label9.Text = "审核状态:";
            // 
            // cmbUseStatus
            // 
            this.cmbUseStatus.FormattingEnabled = true;
            this.cmbUseStatus.Items.AddRange(new object[] {
            "全部",
            "使用",
            "未使用"});
            this.cmbUseStatus.Location = new System.Drawing.Point(97, 24);
            this.cmbUseStatus.Name = "cmbUseStatus";
            this.cmbUseStatus.Size = new System.Drawing.Size(153, 20);
            this.cmbUseStatus.TabIndex = 1;
            this.cmbUseStatus.Text = "全部";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(18, 27);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "使用状态:";
            // 
            // BomBatAddStep1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gpBoxBillStatus);
            this.Controls.Add(this.gpBoxSubItem);
            this.Controls.Add(this.gpBoxParentItem);
            this.Name = "BomBatAddStep1";
            this.NextStep = "BomBatAddStep2";
            this.Size = new System.Drawing.Size(540, 310);
            this.StepDescription = "将不同物料批量新增相同物料代码的下级物料";
            this.StepTitle = "BOM批量增加子项物料";
            this.ShowStep += new TSWizards.ShowStepEventHandler(this.BomBatEditStep1_ShowStep);
            this.Controls.SetChildIndex(this.gpBoxParentItem, 0);
            this.Controls.SetChildIndex(this.gpBoxSubItem, 0);
            this.Controls.SetChildIndex(this.gpBoxBillStatus, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.gpBoxParentItem.ResumeLayout(false);
            this.gpBoxParentItem.PerformLayout();
            this.gpBoxSubItem.ResumeLayout(false);
            this.gpBoxSubItem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spQty.Properties)).EndInit();
            this.gpBoxBillStatus.ResumeLayout(false);
            this.gpBoxBillStatus.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox gpBoxParentItem;
        private System.Windows.Forms.TextBox txtFirstItem;
        private System.Windows.Forms.TextBox txtOneItem;
        private System.Windows.Forms.RadioButton rdBtnAllItem;
        private System.Windows.Forms.RadioButton rdBtnRangeItem;
        private System.Windows.Forms.RadioButton rdBtnOneItem;
        private System.Windows.Forms.TextBox txtLastItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnFirstItem;
        private System.Windows.Forms.Button btnOneItem;
        private System.Windows.Forms.GroupBox gpBoxSubItem;
        private System.Windows.Forms.TextBox txtNewAddItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnNewAddItem;
        private System.Windows.Forms.TextBox txtUnit;
        private System.Windows.Forms.Label label4;
        private Framework.Rails.Gui.Controls.XSpinEdit spQty;
        private System.Windows.Forms.GroupBox gpBoxBillStatus;
        private System.Windows.Forms.ComboBox cmbCheckStatus;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cmbUseStatus;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnLastItem;
    }
}
